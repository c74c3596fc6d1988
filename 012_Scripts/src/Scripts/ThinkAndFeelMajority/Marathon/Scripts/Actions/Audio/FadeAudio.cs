/*
 * StartFade sets up a volume fade that Update applies each frame. When the fade reaches its
 * target, the component removes itself; if the target is zero, it first stops the source, or
 * destroys the whole object after DeletePlayer.
 */
using UnityEngine;
using CytaZa;

public class FadeAudio : MonoBehaviour
{
	float fadeFrom;
	float fadeTo;

	AudioSource source;
	float fadeTime;
	float delta;
	float deltavolume;

	bool started;
	bool delete;

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update () 
	{
		if(started)
		{
			// Progress climbs toward 1. For example, a fadeTime of 2 with 0.5s frames reaches 1
			// after four frames, where Lerp clamps to fadeTo exactly.
			delta += Time.deltaTime/fadeTime;
			deltavolume = Mathf.Lerp(fadeFrom, fadeTo, delta);

			if(deltavolume == fadeTo)
			{
				source.volume = deltavolume;
				if(fadeTo == 0f)
				{
					if(delete)
						Destroy(gameObject);
					else
						source.Stop();
				}
				Destroy(this);

			}
			else
			{
				source.volume = deltavolume;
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
		AudioSource _source = transform.GetComponent<AudioSource>();
		StartFade(_source.volume, 0, time, transform.GetComponent<AudioSource>());
		delete = true;
	}


}
