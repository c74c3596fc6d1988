/*
 * Keeps one instance alive across scene loads. The first Awake wins, and any later copy destroys
 * its whole GameObject at once.
 */
using UnityEngine;

public class GameBaseInstance : MonoBehaviour
{
	static GameBaseInstance instance;

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}

		if (instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
}
