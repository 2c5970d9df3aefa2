/*
 * On press, slides the object sideways along x by ringMagnitude over half a second using the
 * helper's ring curve. While isAnimating is set, further presses are ignored until the completion
 * callback clears it.
 */
using UnityEngine;

public class BBActionWiggle : MonoBehaviour {
	bool isAnimating;	


	public float ringMagnitude = 5f;

	void OnPress(bool pressed){
		if (pressed == false) {
			return;
		}

		if (isAnimating) {
			return;
		}

		isAnimating = true;
		
		Vector3 start = transform.localPosition;
		Vector3 end = transform.localPosition;
		end.x += ringMagnitude;
		
		BBAnimationHelper.lerpMe(this,0.5f, (float lerpValue) => {
			transform.localPosition = BBAnimationHelper.lerpNoClamp(start, end, lerpValue);
			}, 
		   () => { isAnimating = false; }, 
			BBAnimationHelper.instance.ring );
	}


}
