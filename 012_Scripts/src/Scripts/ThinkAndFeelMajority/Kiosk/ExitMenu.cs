/*
 * Kiosk menu with an exit dialog and a launcher dialog. Awake records which dialogs are already
 * showing and tells the HomeButton whether the launcher app is installed. It also prepares a
 * non-spatial AudioSource for click sounds. On platforms that allow quitting, Escape opens the
 * exit dialog, and Escape again while it is open quits. Opening a dialog remembers the selected UI
 * element and moves selection to the dialog's default; closing a dialog restores the remembered
 * element.
 */
using UrlSchemePlugin;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace ThinkAndFeel
{
	public class ExitMenu : MonoBehaviour
	{
		[SerializeField] private GameObject exitDialog;
		[SerializeField] private GameObject launcherDialog;
		[SerializeField] private HomeButton homeButton;
		[SerializeField] private Selectable defaultExitSelectable;
		[SerializeField] private Selectable defaultLauncherSelectable;
		[SerializeField] private AudioClip buttonClickSound;
		[SerializeField] private string launcherMessage = "SET_THIS";

		private Selectable previousSelectable;
		/// <summary>
		/// The same scheme string is used both to check for the launcher and to open it.
		/// </summary>
		private static string LauncherUrlScheme = "com.galdevel.learnandplay.launcher";
		private bool exitDialogOpen;
		private bool launcherDialogOpen;
		private AudioSource audioSource;

		/// <summary>
		/// False on iOS and tvOS, so there Escape is ignored, and the home button never opens the
		/// exit dialog.
		/// </summary>
		public bool AllowUserQuit
		{
			get
			{
				return Application.platform != RuntimePlatform.IPhonePlayer
					&& Application.platform != RuntimePlatform.tvOS;
			}
		}

		private void Awake()
		{
			UrlScheme.Initialize();

			exitDialogOpen = exitDialog.activeSelf;
			launcherDialogOpen = launcherDialog.activeSelf;
			// The HomeButton setter re-evaluates the button's visibility at once, which can happen
			// before that button's own Start.
			homeButton.HasHomeScreen = IsLauncherInstalled();

			SetupAudioSource();
		}

		private void Update()
		{
			if (AllowUserQuit && Input.GetKeyDown(KeyCode.Escape))
			{
				if (!exitDialogOpen)
				{
					SavePreviousSelectable();
					DisplayExitDialog();
				}
				else
				{
					ExitApplication();
				}
			}
		}

		private bool IsLauncherInstalled()
		{
			return UrlScheme.HasInstalled(LauncherUrlScheme);
		}

		/// <summary>
		/// Checks for the launcher again on every click, so an install or removal since Awake is
		/// picked up.
		/// </summary>
		public void HomeButtonOnClick()
		{
			PlayButtonClickSound();

			if (IsLauncherInstalled())
			{
				DisplayLauncherDialog();
			}
			else if (AllowUserQuit)
			{
				DisplayExitDialog();
			}
		}

		private void SavePreviousSelectable()
		{
			GameObject current = EventSystem.current.currentSelectedGameObject;
			if (current != null)
			{
				previousSelectable = current.GetComponent<Selectable>();
			}
			else
			{
				previousSelectable = null;
			}
		}

		private void RestorePreviousSelectable()
		{
			if (previousSelectable != null)
			{
				previousSelectable.Select();
				// Cleared after use, so a later close with nothing saved does not re-select an old
				// element.
				previousSelectable = null;
			}
		}

		public void DisplayExitDialog()
		{
			SavePreviousSelectable();

			exitDialog.SetActive(true);
			exitDialogOpen = true;

			if (defaultExitSelectable != null)
			{
				defaultExitSelectable.Select();
			}
		}

		public void DisplayLauncherDialog()
		{
			SavePreviousSelectable();

			launcherDialog.SetActive(true);
			launcherDialogOpen = true;

			if (defaultLauncherSelectable != null)
			{
				defaultLauncherSelectable.Select();
			}
		}

		public void RunLauncherApplication()
		{
			// Closing first restores the earlier selection and plays the click sound before
			// control passes to the launcher.
			CloseDialog();

			UrlScheme.OpenLauncher(LauncherUrlScheme, launcherMessage);
		}

		public void ExitApplication()
		{
			PlayButtonClickSound();
			Application.Quit();
		}

		public void CloseDialog()
		{
			PlayButtonClickSound();

			// Both dialogs are closed, whichever ones are open, so one call resets the whole menu.
			if (exitDialogOpen)
			{
				exitDialog.SetActive(false);
				exitDialogOpen = false;
			}

			if (launcherDialogOpen)
			{
				launcherDialog.SetActive(false);
				launcherDialogOpen = false;
			}

			RestorePreviousSelectable();
		}

		private void PlayButtonClickSound()
		{
			if (buttonClickSound != null && audioSource != null)
			{
				audioSource.PlayOneShot(buttonClickSound);
			}
		}

		private void SetupAudioSource()
		{
			audioSource = GetComponent<AudioSource>();
			if (audioSource == null)
			{
				audioSource = gameObject.AddComponent<AudioSource>();
			}
			// A spatialBlend of 0 makes the clip fully 2D, so its volume does not depend on the
			// listener's position.
			audioSource.spatialBlend = 0f;
			audioSource.loop = false;
			audioSource.playOnAwake = false;
			// A reused AudioSource may already be playing something, so it is stopped before
			// clicks use it.
			if (audioSource.isPlaying)
			{
				audioSource.Stop();
			}
		}
	}
}
