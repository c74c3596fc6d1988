/*
 * Drives a kiosk button that the animator's "enable" bool shows or hides. The button is shown when
 * back mode is on, a launcher home screen exists, or the platform allows quitting. A click runs
 * the first case that applies: it sends ProductButtonInput to the GUI Actor of every loaded
 * script, opens the launcher dialog, or opens the exit dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using CytaZa;

namespace ThinkAndFeel
{
	public class HomeButton : MonoBehaviour
	{
		[SerializeField] private Animator animator;
		[SerializeField] private Button button;
		[SerializeField] private ExitMenu exitMenu;
		[SerializeField] private AudioClip clickSound;
		[SerializeField] private float buttonDisableTime = 2f;

		//Internal state
		private bool hasHomeScreen;
		private bool isButtonShown = false;
		private bool showBackButton;
		private float buttonDisabledUntilTime;
		private AudioSource audioSource;

		public bool HasHomeScreen
		{
			get
			{
				return hasHomeScreen;
			}
			set
			{
				hasHomeScreen = value;
				EvaluateVisibility();
			}
		}

		public bool ShowBackButton
		{
			get
			{
				return showBackButton;
			}
			set
			{
				// Returning early on an unchanged value keeps a repeated false from extending the
				// click block.
				if (showBackButton == value)
				{
					return;
				}

				showBackButton = value;
				EvaluateVisibility();

				if (!showBackButton)
				{
					// Turning back mode off blocks clicks for buttonDisableTime seconds of
					// unscaled time; at unscaledTime 10 with the default of 2, clicks before 12
					// are ignored.
					buttonDisabledUntilTime = Time.unscaledTime + buttonDisableTime;
				}
			}
		}

		private void Start()
		{
			EvaluateVisibility();
			SetupAudioSource();
		}

		private void EvaluateVisibility()
		{
			// exitMenu must be assigned before this runs, since the HasHomeScreen setter can call
			// it from ExitMenu.Awake.
			bool show = showBackButton || hasHomeScreen || exitMenu.AllowUserQuit;

			if (show)
			{
				ShowButton();
			}
			else
			{
				HideButton();
			}
		}

		private void ShowButton()
		{
			// Guards keep the animator bool from being set again while the button is already in
			// that state.
			if (isButtonShown)
			{
				return;
			}

			isButtonShown = true;

			animator.SetBool("enable", true);
		}

		private void HideButton()
		{
			if (!isButtonShown)
			{
				return;
			}

			isButtonShown = false;

			animator.SetBool("enable", false);
			// Hiding disables clicks at once; ShowButton does not re-enable them, only
			// OnButtonVisible does.
			button.interactable = false;
		}

		private void OnButtonVisible()
		{
			button.interactable = true;
		}

		public void OnClick()
		{
			// Unscaled time is used so a paused or slowed timeScale does not stretch the block.
			if (buttonDisabledUntilTime > Time.unscaledTime)
			{
				return;
			}

			if (clickSound != null && audioSource != null)
			{
				audioSource.PlayOneShot(clickSound);
			}

			if (showBackButton)
			{
				//KISS, this way we don't need to inform this script on scripting category reload
				foreach (Script pool in Script.LoadedScripts)
				{
					ScriptActor actor = pool.FindActor("GUI Actor");
					if(actor != null)
					{
						actor.SendEvent("ProductButtonInput");
					}
				}
			}
			else if (hasHomeScreen)
			{
				exitMenu.DisplayLauncherDialog();
			}
			else if (exitMenu.AllowUserQuit)
			{
				exitMenu.DisplayExitDialog();
			}
		}

		private void SetupAudioSource()
		{
			audioSource = GetComponent<AudioSource>();
			if (audioSource == null)
			{
				audioSource = gameObject.AddComponent<AudioSource>();
			}
			audioSource.spatialBlend = 0f;
			audioSource.loop = false;
			audioSource.playOnAwake = false;
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
	}
}
