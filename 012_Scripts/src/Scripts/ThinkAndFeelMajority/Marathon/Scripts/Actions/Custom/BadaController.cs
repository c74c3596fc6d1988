/*
 * Pushes its blush and sick colors to the global shader properties _BlushColor and _SickColor. A
 * color is sent only on frames where it differs from the last value sent.
 */
using UnityEngine;

public class BadaController : MonoBehaviour
{
	public Color blushColor = new Color (1, 1, 1, 1);
	private Color blushColorLast;
	public Color sickColor = new Color (1, 1, 1, 1);
	private Color sickColorLast;


	void Update ()
	{
		if(this.blushColor != this.blushColorLast)
		{
			this.blushColorLast = this.blushColor;
			Shader.SetGlobalColor ("_BlushColor", this.blushColor);
		}

		if(this.sickColor != this.sickColorLast)
		{
			this.sickColorLast = this.sickColor;
			Shader.SetGlobalColor ("_SickColor", this.sickColor);
		}
	}
}
