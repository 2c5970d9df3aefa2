/*
 * Plays a press nudge: the object moves by movement from its rest position over time, then moves
 * back over the same time. The rest position is captured only when BBLateLoadHasCompleted arrives;
 * before that it is Vector3.zero.
 */
using UnityEngine;

public class BBUIButtonOffset : MonoBehaviour 
{
	public Vector3 movement;
	public float time;
	Vector3 startPosition;
	Vector3 startLerp;
	Vector3 endLerp;
	Vector3 lerpPosition;
	
	public void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBLateLoadHasCompleted");
	}
	
	public void BBLateLoadHasCompleted()
	{
		startPosition = transform.localPosition;
	}
	
	void OnPress(bool isPressed)
	{
		if(!isPressed)
		{
			return;
		}
		if(isPressed)
		{
			startLerp = startPosition;
			endLerp = startPosition + movement;
		}
		else
		{
			startLerp = transform.localPosition;
			endLerp = startPosition;
		}
		
		// The return leg is chained in the completion callback of the outward leg.
		BBAnimationHelper.lerpMe( this,time,
			(float lerpValue)=>
			{
				transform.localPosition = Vector3.Lerp (startLerp, endLerp, lerpValue);
			},
			()=>
			{
				BBAnimationHelper.lerpMe( this,time,
				(float lerpValue)=>
				{
					transform.localPosition = Vector3.Lerp (endLerp, startLerp, lerpValue);
				});
			});
	}
}
