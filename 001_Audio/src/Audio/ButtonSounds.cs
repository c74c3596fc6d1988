using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Audio
{
    [RequireComponent(typeof(Button))]
    [AddComponentMenu("Modules/Audio/Button Sounds")]
    public class ButtonSounds : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler
    {
        private const string DefaultChannel = "Master";

        private Button button;

        /// <summary>
        /// The name of the channel in the audio mixer that the sounds will be played in.
        /// </summary>
        [Tooltip("The name of the channel in the audio mixer that the sounds will be played in.")]
        [SerializeField]
        string channel = DefaultChannel;

        /// <summary>
        /// The time (in seconds) for fading the sound in. Zero will make it full volume instantly.
        /// </summary>
        [Tooltip("The time (in seconds) for fading the sound in. Zero will make it full volume instantly.")]
        [Range(0f, 5f)]
        [SerializeField]
        float fadeTime;

        /// <summary>
        /// If the sounds should be played exclusively. Which means that only one sound will play at the same time.
        /// </summary>
        [Tooltip("If the sounds should be played exclusively. Which means that only one sound will play at the same time.")]
        [SerializeField]
        bool playExclusively;

        /// <summary>
        /// The sound played on click.
        /// </summary>
        [Tooltip("The sound played on click.")]
        [SerializeField]
        AudioResourceClip clickSound;

        /// <summary>
        /// The sound played on pointer enter (hovering). Note that this is not supported on all platforms.
        /// </summary>
        [Tooltip("The sound played on pointer enter (hovering). Note that this is not supported on all platforms.")]
        [SerializeField]
        AudioResourceClip pointerEnterSound;

        /// <summary>
        /// The sound played on pointer exit (hovering). Note that this is not supported on all platforms.
        /// </summary>
        [Tooltip("The sound played on pointer exit (hovering). Note that this is not supported on all platforms.")]
        [SerializeField]
        AudioResourceClip pointerExitSound;

        /// <summary>
        /// The sound played on selection.
        /// </summary>
        [Tooltip("The sound played on selection.")]
        [SerializeField]
        AudioResourceClip selectSound;


        protected void Awake()
        {
            button = GetComponent<Button>();

            button.onClick.AddListener(OnButtonClick);
        }


        protected void OnDestroy()
        {
            button.onClick.RemoveListener(OnButtonClick);
        }


        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            PlaySound(pointerEnterSound);
        }


        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            PlaySound(pointerExitSound);
        }


        void ISelectHandler.OnSelect(BaseEventData eventData)
        {
            PlaySound(selectSound);
        }


        void OnButtonClick()
        {
            PlaySound(clickSound);
        }


        void PlaySound(AudioResourceClip audioClip)
        {
            if (audioClip == null || audioClip.IsNull) return;
            audioClip.Play(channel, false, fadeTime, playExclusively);
        }
    }
}
