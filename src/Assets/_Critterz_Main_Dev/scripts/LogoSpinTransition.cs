/*
 * Plays a logo zoom transition when BBShowSpinTransition is posted. The logo scales up from almost
 * nothing to maxScale, then back down, each half taking `time`. After that the children are hidden
 * and the logo camera is switched off again.
 */
using UnityEngine;

public class LogoSpinTransition : MonoBehaviour {
	public float maxScale;
	public float time;
	public GameObject spinny;
	public GameObject backdrop;
	public Camera logoCamera;

	public void Start() {
		// Keeps the logo hidden until a transition is requested.
		setKidsActive(false);
		BBNotificationServer.instance.addObserver(gameObject, "BBShowSpinTransition");
	}

	public void BBShowSpinTransition() {
		doSpin();
	}

	public void doSpin() {
		Vector3 startScale = Vector3.one * 0.001f;
		Vector3 endScale = Vector3.one * maxScale;

		logoCamera.enabled = true;
		setKidsActive(true);


		// The second lerp starts only from the first one's completion callback, so the shrink
		// always follows the grow.
		BBAnimationHelper.lerpMe(this, time, (lerpValue) => {
			transform.localScale = Vector3.Lerp(startScale, endScale, lerpValue);
		}, () => {
			BBAnimationHelper.lerpMe(this, time, (lerpValue) => {
				transform.localScale = Vector3.Lerp(endScale, startScale, lerpValue);
			}, () => {
				setKidsActive(false);
				logoCamera.enabled = false;
			}, BBAnimationHelper.instance.easeOut);
		}, BBAnimationHelper.instance.easeIn);
	}

	public void setKidsActive(bool state) {
		// Toggles the direct children, then spinny and backdrop by name, whether or not they are
		// children.
		foreach (Transform child in transform) {
			child.gameObject.SetActive(state);
		}
		spinny.SetActive(state);
		backdrop.SetActive(state);
	}

}
