using UnityEngine;

// A bar quad that grows along x, one step per startup step.
public class BBProgressBar : MonoBehaviour {

	public int stepCount = 4;
	private int step = 0;
	private float fullWidth = -1f;

	public void setProgress(){
		step = 0;
		showStep();
	}

	public void progressToNextStep(){
		if(step < stepCount) step++;
		showStep();
	}

	private void showStep(){
		if(fullWidth < 0f) fullWidth = transform.localScale.x;
		Vector3 scale = transform.localScale;
		scale.x = fullWidth * step / stepCount;
		transform.localScale = scale;
	}
}
