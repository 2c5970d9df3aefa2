/*
 * Animates popItem's scale between 0.001 and endScale with an overshooting curve, popDelay seconds
 * after start, a click or a moveInDidFinish message. With startHidden, Awake records the resting
 * scale as endScale and shrinks the item. With unPop, the animation runs from the current scale
 * down to 0.001.
 */
using UnityEngine;

public class BBIconPopper : MonoBehaviour
{
	public bool popOnClick = true; 
	public float popDelay;
	public float popTime;
	public GameObject popItem;
	
	private Vector3 endScale;
	
	public bool startHidden;
	public bool popOnStart;
	
	public bool unPop;
	
	private void Awake ()
	{
		if (startHidden && !unPop) {
			moveInWillStart ();
		}
	}
	
	private void Start ()
	{
		if (popOnStart) {
			Invoke ("popout", popDelay);
		}
	}
	
	private void moveInWillStart ()
	{
		endScale = popItem.transform.localScale;
		popItem.transform.localScale = Vector3.one * 0.001f;
	}
	
	public void OnClick ()
	{
		if (!popOnClick) {
			return;
		}
		Invoke ("popout", popDelay);
	}
	
	private void moveInDidFinish ()
	{
		Invoke ("popout", popDelay);
	}
	
	public void popout ()
	{
		Vector3 startScale;
		if (unPop) {
			startScale = popItem.transform.localScale;
			endScale = Vector3.one * 0.001f;
		} else {
			startScale = Vector3.one * 0.001f;
		}
		// lerpNoClamp lets the overshoot curve pass endScale, and the completion callback then
		// sets endScale exactly.
		BBAnimationHelper.lerpMe (this, popTime, 
		                          (lerpValue) => {
			popItem.transform.localScale = BBAnimationHelper.lerpNoClamp (startScale, endScale, lerpValue);
		},
		                          () => {
			popItem.transform.localScale = endScale;
		},
		                          BBAnimationHelper.instance.massiveOvershoot);
		
	}
}
