/*
 * Holds the input handling for one screen. That is either callback delegates or a group of
 * radio-button GameObjects, whose highlight it moves and whose selected item it presses through
 * SendMessage. GamepadController calls the move and action methods on the top responder of its
 * stack. A move runs its delegate if one is set. Otherwise it follows the selected object's
 * GamepadSelectionDirection neighbours, or steps the index by one when the object has no such
 * component. Every action first passes a per-responder time gate and then the controller's shared
 * countdown.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputResponder{
  
  /// <summary>
  /// actionOne runs only when no radio buttons are registered. The other action delegates run
  /// whenever they are set.
  /// </summary>
  public System.Action actionOne;
  public System.Action actionTwo;
  public System.Action actionThree;
  public System.Action actionFour;
  
  
  /// <summary>
  /// When set, a move delegate fully replaces radio-button navigation in that direction.
  /// </summary>
  public System.Action actionMoveUp;
  public System.Action actionMoveDown;
  public System.Action actionMoveRight;
  public System.Action actionMoveLeft;
  
  public bool ignoreAllInput = false;
  
  //radio buttons
  int radioSelectionIndex = 0;
  /// <summary>
  /// Buttons are kept in registration order. Destroyed objects compare equal to null, and
  /// cleanButtons strips them out.
  /// </summary>
  List<GameObject> radioButtonGroup   = new List<GameObject>();
  
  public int radioButtonCount(){
    return radioButtonGroup.Count;
  }
  
  //reduce the velocity of input from a ruthlessly responsive gamepad
  public float inputDelay = 0.55f;
  public float timeOfLastInput = 0;
  
  /// <summary>
  /// Returns true at most once per inputDelay seconds and records the time when it does. With 0.55,
  /// a call at 1.0 s passes and calls before 1.55 s fail. A failed call leaves the timer where it
  /// was.
  /// </summary>
  public bool acceptingInput(){
    float secondsSinceLastInput = Time.timeSinceLevelLoad - timeOfLastInput;
    
    if(secondsSinceLastInput > inputDelay){
      timeOfLastInput = Time.timeSinceLevelLoad;
      return true;
    }
    return false;
  }
  
  //clear out the registry of buttons
  public void deregisterAll(){
    radioButtonGroup.Clear();
    radioSelectionIndex = 0;
  }
  
  /* BUTTON CALLBACKS */
  public void registerRadioButton(GameObject item){
    // Destroyed entries are stripped first so the empty check sees only live buttons. These two
    // SendMessage calls require a receiver, so Unity logs an error if the item has no
    // setGamepadSelected method.
    cleanButtons();
    
    //auto-selected if we're adding the first button
    if(radioButtonGroup.Count == 0){
      radioSelectionIndex = 0;
      item.SendMessage("setGamepadSelected", true);
    }
    else{
      item.SendMessage("setGamepadSelected", false);
    }
    
    radioButtonGroup.Add(item);
    
    if(radioButtonGroup.Count == 1){
      changeSelectionIndex(0);
    }
    
    lastButtonSelected = null;
  }
  
  /// <summary>
  /// Clamps the index back into range. Removing the last button leaves the index at -1.
  /// </summary>
  public void deregisterRadioButton(GameObject item){
    radioButtonGroup.Remove(item);
    if(radioSelectionIndex >= radioButtonGroup.Count){
      radioSelectionIndex = radioButtonGroup.Count -1;
    }
  }

  /// <summary>
  /// The half-second controller lockout starts before the null check, so a destroyed selection
  /// still uses up the press.
  /// </summary>
  public void radioButtonPressed(){
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(radioButtonGroup.Count == 0){
      return;
    }
    
    if(radioSelectionIndex >= radioButtonGroup.Count){
      return;
    }
    
    GamepadController.bumpInputCountdown();
    
    if(radioButtonGroup[radioSelectionIndex] == null){
      return;
    }
    
    radioButtonGroup[radioSelectionIndex].SendMessage("gamepadDidPress", SendMessageOptions.DontRequireReceiver);
  }
  
  /// <summary>
  /// Highlights only theButton and moves the index to it. If theButton isn't registered, IndexOf
  /// gives -1.
  /// </summary>
  public void selectRadioButton(GameObject theButton){
    for(int i = 0; i < radioButtonGroup.Count; i++){
      radioButtonGroup[i].SendMessage("setGamepadSelected", false, SendMessageOptions.DontRequireReceiver);
    }
    
    theButton.SendMessage("setGamepadSelected", true, SendMessageOptions.DontRequireReceiver);
    
    radioSelectionIndex = radioButtonGroup.IndexOf(theButton);
  }
  
  /// <summary>
  /// Rebuilds the list in place and keeps its order. Indices past each removed entry shift down,
  /// and radioSelectionIndex is not adjusted here.
  /// </summary>
  public void cleanButtons(){
    List<GameObject> newList = new List<GameObject>();
    
    for(int i = 0; i < radioButtonGroup.Count; i++){
      if(radioButtonGroup[i] != null){
        newList.Add(radioButtonGroup[i]);
      }
    }
    
    radioButtonGroup.Clear();
    radioButtonGroup.AddRange(newList);
  }
  
  /// <summary>
  /// Clamps newIndex into [0, Count-1] and highlights only that entry. With 3 buttons, 5 selects
  /// index 2 and -1 selects index 0. With no buttons the index ends at -1.
  /// </summary>
  public void changeSelectionIndex(int newIndex){
    cleanButtons();
    radioSelectionIndex = newIndex;
    
    if(radioSelectionIndex <0){
      radioSelectionIndex = 0;
    }
    
    if(radioSelectionIndex >= radioButtonGroup.Count){
      radioSelectionIndex = radioButtonGroup.Count -1;
    }
    
    for(int i =0; i < radioButtonGroup.Count; i++){
      if(radioButtonGroup[i] == null){
        continue;
      }
      
      if(i == radioSelectionIndex){
        radioButtonGroup[i].SendMessage("setGamepadSelected", true, SendMessageOptions.DontRequireReceiver);    
      }
      else{
        radioButtonGroup[i].SendMessage("setGamepadSelected", false, SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  
  public void gamepadBecameActive(){
    changeSelectionIndex(radioSelectionIndex);
  }
  
  /* GAMEPAD CALLBACKS */
  public void moveSelectionRight(){
    
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionMoveRight != null){
      actionMoveRight();
      return;
    }
    
    if(radioButtonGroup.Count == 0){
      return;
    }
    
    // A destroyed selection resets to the first live button instead of moving.
    if(radioButtonGroup[radioSelectionIndex] == null){
      changeSelectionIndex(0);
      return;
    }
    
    // Without a direction component, right steps to the next index. A component with no right
    // neighbour leaves the selection where it is.
    GamepadSelectionDirection current = radioButtonGroup[radioSelectionIndex].GetComponent<GamepadSelectionDirection>();
    if(current == null){ changeSelectionIndex(radioSelectionIndex+1); return; }
    
    if(current.rightSelection == null){ return; }
    
    selectRadioButton(current.rightSelection);
  }
  
  public void moveSelectionLeft(){
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionMoveLeft != null){
      actionMoveLeft();
      return;
    }
    
    if(radioButtonGroup.Count == 0){
      return;
    }
    
    if(radioButtonGroup[radioSelectionIndex] == null){
      changeSelectionIndex(0);
      return;
    }
    
    GamepadSelectionDirection current = radioButtonGroup[radioSelectionIndex].GetComponent<GamepadSelectionDirection>();
    // Without a direction component, left steps back one index, clamped at 0.
    if(current == null){ changeSelectionIndex(radioSelectionIndex-1); return; }
    
    
    if(current.leftSelection == null){ return; }
    
    selectRadioButton(current.leftSelection);
  }
  
  /// <summary>
  /// Remembers the directional button that was left when moving down off the end of its neighbour
  /// chain, so the next up can return to it.
  /// </summary>
  public GameObject lastButtonSelected;
  public bool didMoveDownFromControlledObject = false;
  
  public void moveSelectionUp(){
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionMoveUp != null){
      actionMoveUp();
      return;
    }
    
    if(radioButtonGroup.Count == 0){
      return;
    }
    
    if(radioButtonGroup[radioSelectionIndex] == null){
      changeSelectionIndex(0);
      return;
    }
    
    GamepadSelectionDirection current = radioButtonGroup[radioSelectionIndex].GetComponent<GamepadSelectionDirection>();
    
    // Without a direction component, up returns to the remembered button if the latest down left a
    // controlled object, and otherwise steps back one index. A component with no up neighbour
    // jumps to index 0.
    if(current == null){
      if(didMoveDownFromControlledObject && lastButtonSelected != null){
        selectRadioButton(lastButtonSelected);
        lastButtonSelected = null;  
        return;
      }
      
      changeSelectionIndex(radioSelectionIndex-1);
    }
    else if(current.upSelection != null){
      selectRadioButton(current.upSelection);
    }
    else{
      changeSelectionIndex(0);
    }
  }
  
  public void moveSelectionDown(){
    
    // Cleared before any check, even when input is blocked. This way moveSelectionUp's return path
    // follows only the most recent down.
    didMoveDownFromControlledObject = false;
    
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionMoveDown != null){
      actionMoveDown();
      return;
    }
    
    // With no buttons, or with the index past the end, down acts as a press of action 1.
    if(radioButtonGroup.Count == 0){
      action1();
      return;
    }
    
    if(radioButtonGroup.Count <= radioSelectionIndex){
      action1();
      return;
    }
    
    if(radioButtonGroup[radioSelectionIndex] == null){
      changeSelectionIndex(0);
      return;
    }
    
    GamepadSelectionDirection current = radioButtonGroup[radioSelectionIndex].GetComponent<GamepadSelectionDirection>();
    if(current == null){
      
      changeSelectionIndex(radioSelectionIndex+1);
      return;
    }
    
    if(current.downSelection != null){
      selectRadioButton(current.downSelection);
    }
    else{
      // Remembers the object and jumps to the last registered button, for example index 4 of 5.
      Debug.Log("move down off controlled objects");
      lastButtonSelected = radioButtonGroup[radioSelectionIndex];
      changeSelectionIndex(radioButtonGroup.Count);
      didMoveDownFromControlledObject = true;
    }
  }
  
  /// <summary>
  /// The responder's own delay is checked first and is used up even if the controller countdown
  /// then blocks the press.
  /// </summary>
  public void action1(){
    
    if(!acceptingInput()){ return; }
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(radioButtonGroup.Count == 0){
      if(actionOne != null){
        actionOne();
      }
      
      return;
    }
    
    radioButtonPressed();
  }
  
  /// <summary>
  /// Actions 2 to 4 pass the same two gates and then only run their delegate, if one is set.
  /// </summary>
  public void action2(){
    if(!acceptingInput()){ return; }
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionTwo != null){
      actionTwo();
    }
  }
  
  public void action3(){
    if(!acceptingInput()){ return; }
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionThree != null){
      actionThree();
    }
  }
  
  public void action4(){
    if(!acceptingInput()){ return; }
    if(!GamepadController.canProcessInput()){
      return;
    }
    
    if(actionFour != null){
      actionFour();
    }
  }
}
