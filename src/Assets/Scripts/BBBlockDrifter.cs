/*
 * When the block moves in, animates its local position over driftTime from its current spot toward
 * an offset proportional to screen size. MarkAsChanged is broadcast on each step, and the end
 * callback snaps to the final position.
 */
using UnityEngine;

public class BBBlockDrifter : MonoBehaviour {
	public Vector3 driftPosition;
	public float driftAngle;
	public float driftTime = 5.0f;
	public float driftScale = 1.0f;
	
	public void blockWillMoveIn() {
		driftGameObject();
	}
	
	public void driftGameObject() {

		Transform blockTransform = transform;
		AnimationCurve curve = BBAnimationHelper.instance.easeInEaseOut;
		Vector3 startingPosition = blockTransform.localPosition;
		float width = Screen.width;
		if(ResolutionController.isLandscape()) {
			width = Screen.height;
		}
		// driftPosition is in screen-width units, using Screen.height in landscape; (0.1, 0, 0) on
		// a 768-wide screen moves 76.8 units.
		Vector3 endPosition = startingPosition + driftPosition * width;

		BBAnimationHelper.lerpMe(this, driftTime, delegate(float lerpValue) {
			blockTransform.localPosition = BBAnimationHelper.lerpNoClamp(startingPosition, endPosition, lerpValue);
			BroadcastMessage("MarkAsChanged", SendMessageOptions.DontRequireReceiver);
		}, 
		delegate() {
			blockTransform.localPosition = endPosition;
		},
		curve);
	}
}
