/*
 * Slides and rotates a target panel out from its rest pose on click and back on
 * BBCloseSettingsNotification, using BBAnimationHelper.lerpMe. Start captures the rest position
 * and rotation that the return slide goes back to. Each completion callback reads the smashPanel
 * flag when it finishes, not when it starts. unslide sets the flag and slide clears it, so a
 * completed slide-back shrinks the panel to 0.001 scale unless a new slide has begun since.
 */
using UnityEngine;
using System.Collections;


public class BBSlideInPanelAction : MonoBehaviour 
{
	public GameObject panelToPop;
	private bool isShowing;
	private Vector3 startRotation;
	public Vector3 endRotation;
	private Vector3 startPosition;
	public Vector3 slideOutDistance;
	public Vector3 slideOutDistanceTwoColumn;
	Vector3 lerpStartPosition;
	Vector3 lerpEndPosition;
	Vector3 lerpStartRotation;
	Vector3 lerpEndRotation;
	public float slideTime = 0.35f;
	public bool showOnTouch = true;
	bool smashPanel;
	public float delay;
	public bool scalesByAspect = true;
	
	void Start()
	{
		startPosition = panelToPop.transform.localPosition;
		startRotation = panelToPop.transform.localEulerAngles;
		BBNotificationServer.instance.addObserver(gameObject,"BBCloseSettingsNotification");
	}
	
	void OnClick()
	{
		if(!showOnTouch)
		{
			return;
		}
		if(!isShowing)
		{
			// delay postpones the slide through Invoke; isShowing blocks a second slide while the
			// panel is shown.
			Invoke("slide",delay);
		}
	}
	
	void BBCloseSettingsNotification()
	{
		if(isShowing)
		{
			unslide ();
		}
	}
	
	public void slide()
	{
		isShowing = true;
		// Full scale is restored first, undoing any earlier shrink, and children get updateDisplay
		// before moving.
		panelToPop.transform.localScale = Vector3.one;
		panelToPop.BroadcastMessage("updateDisplay",SendMessageOptions.DontRequireReceiver);
		
		lerpStartPosition = startPosition;
		// The end point is measured from the panel's current position, while the start is always
		// the rest position.
		lerpEndPosition = panelToPop.transform.localPosition + slideOutDistance;
		lerpStartRotation = startRotation;
		lerpEndRotation = endRotation;
		Transform itemToSlide = panelToPop.transform;
		BBAnimationHelper.lerpMe( slideTime,
			(float lerpValue)=>
			{
				// The lambdas read the lerp fields on each step, so a later slide or unslide
				// changes the endpoints of a lerp still running.
				itemToSlide.localPosition = Vector3.Lerp (lerpStartPosition, lerpEndPosition, lerpValue);
				itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, lerpValue);
			},
			()=>
			{
				itemToSlide.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
				if(smashPanel)
				{
					panelToPop.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
				}
			});
		Invoke("markPanel",0.01f);
		// Cleared after the lerp is started; a completion that runs later sees false and leaves
		// the panel at full scale.
		smashPanel = false;
	}
	
	public void unslide()
	{
		isShowing = false;
		
		// The slide back starts from the panel's current position but from endRotation for
		// rotation.
		lerpStartPosition = panelToPop.transform.localPosition;
		lerpEndPosition =  startPosition;
		lerpStartRotation = endRotation;
		lerpEndRotation = startRotation;
		Transform itemToSlide = panelToPop.transform;
			BBAnimationHelper.lerpMe( slideTime,
				(float lerpValue)=>
				{
					itemToSlide.localPosition = Vector3.Lerp (lerpStartPosition, lerpEndPosition, lerpValue);
					itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, lerpValue);
				},
				()=>
				{
					itemToSlide.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
					if(smashPanel)
					{
						panelToPop.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
					}
				});
		// Set after the lerp starts, so this slide-back's completion shrinks the panel unless
		// slide clears the flag first.
		smashPanel = true;
	}
	
	public void markPanel()
	{
		panelToPop.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
		
	IEnumerator doLerpSlide(Transform itemToSlide)
	{
		float fStartTime = Time.time;
		float fLerpLength = slideTime;
		float fCurrLerp = (Time.time - fStartTime) / fLerpLength;
		
		while(fCurrLerp <= 1)
		{
			fCurrLerp = (Time.time - fStartTime) / fLerpLength;
			itemToSlide.localPosition = Vector3.Lerp (lerpStartPosition, lerpEndPosition, fCurrLerp);
			itemToSlide.localEulerAngles = Vector3.Lerp(lerpStartRotation, lerpEndRotation, fCurrLerp);
			yield return null;
		}
		
		itemToSlide.gameObject.BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
		if(smashPanel)
		{
			panelToPop.transform.localScale = new Vector3(0.001f,0.001f,0.001f);
		}
	}
}
