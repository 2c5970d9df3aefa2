/*
 * Maps a progress value through an AnimationCurve and hands the result to setAttributeToValue,
 * which subclasses override to apply it.
 */
using UnityEngine;

public class HackAnimator : MonoBehaviour {

  public AnimationCurve theCurve;

  public void Start(){ }
  public void moveToLerpValue(float lerpValue){
    setAttributeToValue(theCurve.Evaluate(lerpValue));
  }

  public virtual void setAttributeToValue(float attributeValue){
    Debug.Log("nothign to do in the parent class");
  }
}
