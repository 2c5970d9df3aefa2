/*
 * Finds the single controller in the scene on first use and keeps a list of HackAnimator objects
 * for it to play.
 */
using UnityEngine;
using System.Collections.Generic;

public class HackAnimationController : MonoBehaviour {

  static HackAnimationController sharedInstance = null;
  public static HackAnimationController instance{
    get{
      // The scene is searched only while nothing is cached. If no controller is found, the getter
      // logs, returns null and searches again on the next call.
      if(sharedInstance == null){
        sharedInstance = FindObjectOfType(typeof(HackAnimationController)) as HackAnimationController;
        
        if(sharedInstance == null){
          Debug.Log("Could not locate a HackAnimationController object. You have to have exactly one HackAnimationController in the scene.");
          return null;
        }
      }
      
      return sharedInstance;
    }
  }
  
  List<HackAnimator> animatorsToPlay = new List<HackAnimator>();
}
