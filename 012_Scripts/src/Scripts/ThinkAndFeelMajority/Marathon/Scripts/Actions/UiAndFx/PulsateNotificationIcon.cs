/*
 * Each frame, moves the icon's alpha between minAlpha and maxAlpha and leaves its RGB unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

/// <sumamry>A simply little script to pulsate an icon used for notifications.</sumamry>
public class PulsateNotificationIcon : MonoBehaviour
{
	[SerializeField] private Image iconImage;
	[SerializeField] private float minAlpha = 0.4f;
	[SerializeField] private float maxAlpha = 0.7f;
	[SerializeField] private float pulsateSpeed = 1f;

	private void Update()
	{
		// Maps cosine to 0..1; a full cycle takes 2π/pulsateSpeed seconds, about 6.3 s at speed 1,
		// and it starts at maxAlpha when Time.time is 0.
		float pulseCycle = (Mathf.Cos(Time.time * pulsateSpeed) + 1f) * 0.5f;
		float currentAlpha = Mathf.Lerp(minAlpha, maxAlpha, pulseCycle);
		var iconColor = iconImage.color;
		iconColor.a = currentAlpha;
		iconImage.color = iconColor;
	}
}
