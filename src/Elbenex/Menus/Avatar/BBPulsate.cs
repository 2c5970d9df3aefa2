/*
 * Scales this object each frame by an AnimationCurve evaluated at lerpValue, which grows by speed
 * times elapsed time, and broadcasts MarkAsChanged to this object and its children. Only Start
 * sets doPlayAnimation, so pulsing happens only with pulsateOnStart.
 */
using UnityEngine;

public class BBPulsate : MonoBehaviour {
    public bool pulsateOnStart = true;
    public AnimationCurve scaleMagnitude;
    public float speed = 1f;
    public float lerpValue;
    public bool relativeScale;
    bool firstTime = true;
    bool doPlayAnimation;
    Vector3 theScale;
    Transform myTransform;
	// Use this for initialization
	void Start ()
    {
        myTransform = this.transform;

        if (pulsateOnStart)
        {
            doPlayAnimation = true;
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!doPlayAnimation)
        {
            return;
        }

        if(firstTime)
        {
            // The base scale is captured on the first animated frame; relativeScale multiplies it
            // by the curve, otherwise the curve value scales a unit vector.
            theScale = myTransform.localScale;
            firstTime = false;
        }

        if(relativeScale)
        {
		 	myTransform.localScale = theScale * scaleMagnitude.Evaluate(lerpValue);
        }
        else
        {
		 	myTransform.localScale = new Vector3(1f,1f,1f) * scaleMagnitude.Evaluate(lerpValue);
        }

        lerpValue += Time.deltaTime * speed;

        BroadcastMessage("MarkAsChanged",SendMessageOptions.DontRequireReceiver);
	}
}
