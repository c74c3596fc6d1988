/*
 * Fades an AudioSource's volume linearly from one level to another over a set time, then removes
 * itself. Nothing happens until StartFade or DeletePlayer sets the source and turns it on; after
 * that, each frame's Update moves the volume toward its target. When the target is zero, the
 * source is either stopped or, on the DeletePlayer path, its whole GameObject is destroyed.
 */
using UnityEngine;

namespace Audio
{
    [AddComponentMenu("")]
    public class FadeAudio : MonoBehaviour
    {
        private float fadeFrom;
        private float fadeTo;

        private AudioSource source;

        private float fadeTime;
        private float delta;
        private float deltavolume;

        private bool started;
        private bool delete;

        public bool Started
        {
            get { return started; }
        }

        void Update()
        {
            if (started)
            {
                // Progress runs from 0 to 1; with fadeTime 2 and deltaTime 0.5 it rises 0.25 per
                // frame. A zero fadeTime divides to infinity, which Clamp01 turns into 1, an
                // instant fade.
                delta += Time.deltaTime / fadeTime;
                delta = Mathf.Clamp01(delta);

                deltavolume = Mathf.Lerp(fadeFrom, fadeTo, delta);
                source.volume = deltavolume;

                if (Mathf.Abs(deltavolume - fadeTo) <= 0.001f)
                {
                    // if we're fading to nothing, just stop (or delete) this
                    // AudioPlayer and the gameObject it is attached to.
                    if (fadeTo == 0.0f)
                    {
                        if (delete)
                        {
                            Destroy(gameObject);
                        }
                        else
                        {
                            source.Stop();
                        }
                    }

                    // Removes only this component, so a fade to a non-zero level leaves the source
                    // playing at that volume.
                    Destroy(this);
                    return;
                }
            }
        }

        public void StartFade(float from, float to, float time, AudioSource src)
        {
            fadeFrom = from;
            fadeTo = to;

            fadeTime = time;
            source = src;

            delta = 0;
            deltavolume = from;

            started = true;
        }

        public void DeletePlayer(float time)
        {
            // Fades whatever AudioSource sits on this GameObject, from its current volume down to
            // silence.
            AudioSource fadeSource = transform.GetComponent<AudioSource>();
            source = fadeSource;
            fadeFrom = source.volume;
            fadeTo = 0f;
            fadeTime = time;

            delta = 0f;
            deltavolume = fadeSource.volume;

            delete = true;

            started = true;
        }
    }
}
