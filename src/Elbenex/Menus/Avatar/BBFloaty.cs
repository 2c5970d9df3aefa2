using UnityEngine;

// Idle bob of the object while enabled; back to its place when disabled.
public class BBFloaty : MonoBehaviour {

	public float ySpeed = 2f;
	public float yMag = 2f;
	private Vector3 pos;

	void OnEnable(){
		pos = transform.localPosition;
	}

	void OnDisable(){
		transform.localPosition = pos;
	}

	void Update(){
		Vector3 newPos = pos;
		newPos.y += Mathf.Sin(Time.timeSinceLevelLoad * ySpeed) * yMag;
		transform.localPosition = newPos;
	}
}
