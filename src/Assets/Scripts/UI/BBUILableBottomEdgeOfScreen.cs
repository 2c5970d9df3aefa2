/*
 * One frame after Start, sets local y to the camera's negated orthographic size plus
 * positionOffset, e.g. size 384 and offset 50 give -334.
 */
using UnityEngine;

public class BBUILableBottomEdgeOfScreen : MonoBehaviour 
{
	public float positionOffset = 50;
	public Camera renderingCamera;
	void Start()
	{
		BBAnimationHelper.playOnNextFrame(
		this,
		()=>
		{
			float orthoSize = renderingCamera.orthographicSize;
			Vector3 localPoint = transform.localPosition;
			localPoint.y = orthoSize * -1;
			localPoint.y += positionOffset;
			transform.localPosition = localPoint;
		});
	}
}
