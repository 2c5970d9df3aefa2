/*
 * Runs a light show on a row of tweened lights while its panel is shown, and ends on one light
 * picked from the character's Yorick count. The coroutine is started and stopped by name, since
 * Unity's StopCoroutine with a string only stops coroutines started with that same string. The
 * show has three phases: all lights blink together, then one light sweeps back and forth while
 * slowing down, then the rated light blinks until the coroutine is stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class TBonTBHamlometer : MonoBehaviour
{
	public List<TweenAlpha> metricLights = null;
	public List<TweenAlpha> headerLights = null;
	public Hamlometrics testResult = null;
	public float introDuration = 3.0f;
	public float searchDuration = 10.0f;
	public float flashMaxDuration = 1.0f;
	public float flashMinDuration = 0.1f;

	public void panelWillMoveIn()
	{
		StartCoroutine("flashOrderedMetrics");
	}
	
	public void panelWillMoveOut()
	{
		StopCoroutine("flashOrderedMetrics");
	}

	public IEnumerator flashOrderedMetrics()
	{
		yield return new WaitForSeconds(2.0f);
		// Each light becomes a one-shot 0-to-1 alpha tween, so Play(true) fades it in and
		// Play(false) fades it back out.
		foreach(TweenAlpha metric in this.metricLights)
		{
			metric.style = UITweener.Style.Once;
			metric.duration = this.flashMinDuration;
			metric.from = 0.0f;
			metric.to = 1.0f;
			metric.enabled = false;
			metric.Reset();
		}
		
		// Each intro cycle lasts 2 * flashMinDuration, so the defaults of 3 s and 0.1 s give about
		// 15 blinks.
		float transDuration = this.introDuration;
		float flashDuration = 0.0f;
		float currDuration = 0.0f;
		float value = 0.0f;
		//flash all lights rapidly for a set period of time
		while(flashDuration < transDuration)
		{
			foreach(TweenAlpha metric in this.metricLights)
			{
		
				metric.Play(true);
			}
			yield return new WaitForSeconds(flashMinDuration );
			foreach(TweenAlpha metric in this.metricLights)
			{
				metric.Play(false);
			}
			yield return new WaitForSeconds(flashMinDuration );
			flashDuration += flashMinDuration * 2;
		}

		transDuration = this.searchDuration;
		flashDuration = 0.0f;
		currDuration = 0.0f;
		value = 0.0f;
		// The int overload of Random.Range excludes 7, so the first sweep starts at an index from
		// 0 to 6; every later sweep starts at 0.
		int firstLight = Random.Range(0,7);
		// The value 1 - sin(pi/2 * (1 - elapsed/searchDuration)) eases from 0 to 1 and reaches 1
		// once elapsed time hits searchDuration. Each half-blink lerps from flashMinDuration to
		// flashMaxDuration by that value. With the defaults, at 5 s the value is about 0.29 and a
		// half-blink lasts about 0.36 s.
		while(value<1.0f)
		{
			for(int i=firstLight; i < this.metricLights.Count; i++)
			{
				if(value >= 1.0f)
				{
					break;
				}
				else
				{
					this.metricLights[i].Play(true);
					BBSoundFX.instance.playSound("tobe_hamlometerdingsingle", false);
					yield return new WaitForSeconds(flashDuration );
					this.metricLights[i].Play(false);
					yield return new WaitForSeconds(flashDuration );
					currDuration += flashDuration * 2;
					value = 1.0f - (Mathf.Sin((Mathf.PI /2 )*(1.0f-(currDuration/transDuration))  ));
					flashDuration = Mathf.Lerp(this.flashMinDuration, this.flashMaxDuration, value);
					Debug.Log("Value:" + value + " Duration:" + flashDuration);
				}
			}
			// Counting back from Count-2 to 1 keeps the end lights from lighting twice in a row
			// when the sweep turns.
			for(int i=this.metricLights.Count-2; i > 0; i--)
			{
				if(value >= 1.0f)
				{
					break;
				}
				else
				{
					this.metricLights[i].Play(true);
					BBSoundFX.instance.playSound("tobe_hamlometerdingsingle", false);
					yield return new WaitForSeconds(flashDuration );
					this.metricLights[i].Play(false);
					yield return new WaitForSeconds(flashDuration );
					currDuration += flashDuration * 2;
					value = 1.0f - (Mathf.Sin((Mathf.PI /2 )*(1.0f-(currDuration/transDuration))  ));
					flashDuration = Mathf.Lerp(this.flashMinDuration, this.flashMaxDuration, value);
					Debug.Log("Value:" + value + " Duration:" + flashDuration);
				}
			}
			firstLight = 0;
		}
		int flashable = this.ToBeRating();
		BBSoundFX.instance.playSound("tobe_hamlometerding", false);

		while(true)
		{
			this.metricLights[flashable].Play(true);
			yield return new WaitForSeconds(flashMinDuration );
			this.metricLights[flashable].Play(false);
			yield return new WaitForSeconds(flashMinDuration );
		}
	}

	/// <summary>
	/// Higher Yorick counts give lower light indices. 100 or more gives 0, 81-99 gives 1, 61-80
	/// gives 2, 41-60 gives 3, 26-40 gives 4, 11-25 gives 5, and anything lower gives 6; for
	/// example, 50 gives 3.
	/// </summary>
	public int ToBeRating()
	{
		int yorickCount = BBGameController.instance.character.inventoryItemQuantity("Yorick");
		int rating = 6;
		if(yorickCount >= 100)
		{
			rating = 0;
		}
		else if(yorickCount >= 81)
		{
			rating = 1;
		}
		else if(yorickCount >= 61)
		{
			rating = 2;
		}
		else if(yorickCount >= 41)
		{
			rating = 3;
		}
		else if(yorickCount >= 26)
		{
			rating = 4;
		}
		else if(yorickCount >= 11)
		{
			rating = 5;
		}
		else if(yorickCount >= 0)
		{
			rating = 6;
		}
		Debug.Log("YORICKS = " + yorickCount);
		return rating;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
