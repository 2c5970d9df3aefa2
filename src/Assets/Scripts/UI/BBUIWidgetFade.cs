/*
 * Fades the UIWidget on this object from its current alpha to zero over a given time; reset stops
 * any fade and restores full alpha.
 */
using UnityEngine;
using System.Collections;

public class BBUIWidgetFade : MonoBehaviour
{
	UIWidget theSprite;

	void Start()
	{
		theSprite = GetComponent< UIWidget >();
	}

	public void reset()
	{
		StopAllCoroutines();
		Color c = theSprite.color;
		c.a = 1;
		theSprite.color = c;		
	}

	public void fadeOut(float time)
	{
		StartCoroutine(doFadeOut(time));		
	}

	IEnumerator doFadeOut(float time)
	{
		float fStartTime = Time.time;
		float fLerpLength = time;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		Color currentColor = theSprite.color;
		float startAlpha = currentColor.a;
		// Mathf.Lerp clamps, so the final pass sets alpha 0. With time 0, the first ratio is 0/0,
		// NaN, and nothing fades.
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			currentColor.a = Mathf.Lerp(startAlpha, 0, fCurrLerp);						
			theSprite.color = currentColor;
			yield return null;
		}
	}
}
