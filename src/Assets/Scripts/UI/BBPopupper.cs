/*
 * Runs scale "pop" animations as coroutines: grow past full size to 1.1 and settle to 1, or swell
 * to 1.1 and shrink away. The static helpers look up the object named PopupPopper, a name a
 * BBPopupper gives itself in Start, so they work only after that Start has run. Popping sends
 * unsmashPanel first and ends with MarkAsChanged; unpopping ends with smashPanel once the item is
 * nearly invisible.
 */
using UnityEngine;
using System.Collections;


public class BBPopupper : MonoBehaviour 
{
	/// <summary>
	/// Default pop: 0.15 to grow from 0.001 to 1.1, then 0.03 to settle to 1.
	/// </summary>
	public static void lerpPop(Transform itemToPop)
	{
		GameObject popper = GameObject.Find("PopupPopper");
		BBPopupper scriptPopper = popper.GetComponent<BBPopupper>();
		scriptPopper.lerpPopup(itemToPop,0.15f,0.03f);
	}
	
	/// <summary>
	/// Default unpop reverses the timings: 0.03 to swell from 1 to 1.1, then 0.15 to shrink to
	/// 0.001.
	/// </summary>
	public static void lerpUnpop(Transform itemToPop)
	{
		GameObject popper = GameObject.Find("PopupPopper");
		BBPopupper scriptPopper = popper.GetComponent<BBPopupper>();
		scriptPopper.lerpUnPopup(itemToPop,0.03f,0.15f);
	}
	
	public static void lerpPop(Transform itemToPop,float time1, float time2)
	{
		GameObject popper = GameObject.Find("PopupPopper");
		BBPopupper scriptPopper = popper.GetComponent<BBPopupper>();
		scriptPopper.lerpPopup(itemToPop,time1,time2);
	}
	
	public static void lerpUnpop(Transform itemToPop,float time1, float time2)
	{
		GameObject popper = GameObject.Find("PopupPopper");
		BBPopupper scriptPopper = popper.GetComponent<BBPopupper>();
		scriptPopper.lerpUnPopup(itemToPop,time1,time2);
	}
	
	void Start ()
	{
		name = "PopupPopper";
	}
	
	public void lerpPopup(Transform itemToPop,float time1, float time2)
	{
		StartCoroutine(doLerpPopup(itemToPop,time1,time2));
	}
	
	public void lerpUnPopup(Transform itemToPop,float time1, float time2)
	{
		StartCoroutine(doLerpUnpop(itemToPop,time1,time2));
	}
	
	IEnumerator doLerpPopup(Transform itemToPop,float time1, float time2)
	{
		// unsmashPanel goes only to components on the item itself, while updateDisplay is
		// broadcast to all its children too.
		itemToPop.gameObject.SendMessage("unsmashPanel",SendMessageOptions.DontRequireReceiver);
		itemToPop.gameObject.BroadcastMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
		float startScale = 0.001f;
		float scale = 0.001f;
		float fStartTime = Time.time;
		float fLerpLength = time1;
		// fCurrLerp is the elapsed fraction of the phase. It is recomputed before use inside the
		// loop, so the last frame sees a value above 1, which Mathf.Lerp clamps, landing exactly
		// on 1.1. Example: time1 0.15 with 0.075 elapsed gives 0.5 and a scale of 0.5505. A zero
		// length gives 0/0, which is NaN, so the comparison fails and the phase is skipped.
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			// Widgets are marked changed on every frame of the growth phase; the settle phase
			// marks them only at its end.
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
			yield return null;	
		}	
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		fStartTime = Time.time;
		fLerpLength = time2;
		fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(1.1f, 1f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			yield return null;	
		}	
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
	
	IEnumerator doLerpUnpop(Transform itemToPop,float time1, float time2)
	{
		float startScale = 1f;
		float scale = 1f;
		float fStartTime = Time.time;
		float fLerpLength = time1;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(startScale, 1.1f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			itemToPop.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
			yield return null;	
		}
		itemToPop.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		
		fStartTime = Time.time;
		fLerpLength = time2;
		fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			scale = Mathf.Lerp(1.1f, 0.001f, fCurrLerp);
			itemToPop.localScale = new Vector3(scale, scale, scale);
			yield return null;	
		}
		// Sent with SendMessage, so only components on the item itself receive smashPanel, not its
		// children.
		itemToPop.gameObject.SendMessage("smashPanel",SendMessageOptions.DontRequireReceiver);
	}
}
