/*
 * On enable, finds the UISprite on its object if none is assigned and then disables it, hiding the
 * sprite.
 */
using UnityEngine;

public class GamepadSpriteImage : MonoBehaviour{

  public UISprite theWidget;
   
  public bool alwaysShow = false;
  
  public string buttonType = "a";
  
  public void OnEnable(){
    updateDisplay();
  }
  
  public void updateDisplay(){
    
    if(theWidget == null){
      theWidget = gameObject.GetComponent<UISprite>();
    }
    
    theWidget.enabled = false;
  }
}
