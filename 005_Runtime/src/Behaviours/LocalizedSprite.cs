/*
 * Shows on the sibling SpriteRenderer the sprite configured for the current language, or the
 * default sprite if none matches. Start caches the renderer and applies the sprite once, and
 * Update reapplies it whenever the global localization change time is newer than this component's
 * last refresh.
 */
using UnityEngine;

namespace Localization.Behaviours
{
	[RequireComponent(typeof(SpriteRenderer))]
	[AddComponentMenu("Localization/Localized Sprite")]
	internal class LocalizedSprite : MonoBehaviour
	{
		[System.Serializable]
		internal class LocalSprite
		{
			[SerializeField, Tooltip("Sprite")]
			internal Sprite sprite;
			[SerializeField, Tooltip("Language Id, should be same as specified in localization editor.")]
			internal string locale = "en";
		}

		/// <summary>
		/// Gets the sprite.
		/// </summary>
		/// <value>The sprite.</value>
		public Sprite Sprite { get; private set; }

		[SerializeField, Tooltip("Localized sprites")]
		private LocalSprite[] sprites;
		[SerializeField, Tooltip("Default sprite. This is used if there's no sprite for current language code configured.")]
		private Sprite defaultSprite;

		private System.DateTime lastLocalUpdate = System.DateTime.MinValue;

		private SpriteRenderer spriteRenderer;

		private void Start()
		{
			spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
			UpdateLocalizedSprite();
		}

		private void Update()
		{
			if (System.DateTime.Compare(Localization.LastLocalizationChange, lastLocalUpdate) > 0)
			{
				// Stamping with the current time means a later language switch must carry a newer
				// change time to trigger another refresh.
				lastLocalUpdate = System.DateTime.Now;
				UpdateLocalizedSprite();
			}
		}

		private void UpdateLocalizedSprite()
		{
			Sprite localSprite = null;
			string currentLanguageCode = Localization.CurrentLanguageCode;

			// The first entry whose locale matches wins, and an entry that matches but has no
			// sprite still falls back to the default.
			for (int i = 0; i < sprites.Length; ++i)
			{
				if(sprites[i].locale == currentLanguageCode)
				{
					localSprite = sprites[i].sprite;
					break;
				}
			}
			if(localSprite != null)
			{
				Sprite = localSprite;
				spriteRenderer.sprite = localSprite;
			}
			else
			{
				Sprite = defaultSprite;
				spriteRenderer.sprite = defaultSprite;
			}
		}
	}
}
