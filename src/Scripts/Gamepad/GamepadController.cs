/*
 * Reads the active InControl device each frame and turns button releases, presses, stick flicks
 * and arrow keys into calls on the top InputResponder of a stack that other code pushes and pops.
 * Update does nothing until bootstrap has set gamepadIsReady. While gamepadIsActive is false,
 * Update also needs checkForGamepad, and then a release of Action1 switches gamepad mode on. A
 * shared inputCountdown throttles responders: bumpInputCountdown sets it and canProcessInput reads
 * it. Alongside plain input it runs timed autoplay that presses random radio buttons, a demo mode
 * that falls into autoplay when left untouched, hidden debug gestures, and a choice of button
 * sprite names to match the connected device.
 */
using UnityEngine;
using System.Collections.Generic;

public class GamepadController : MonoBehaviour{
  // singleton junk
  static GamepadController sharedInstance = null;
  /// <summary>
  /// Caches the first controller found in the scene. While none exists, each access searches again,
  /// logs and returns null.
  /// </summary>
  public static GamepadController instance{
    get{
      if(sharedInstance == null){
        sharedInstance = FindObjectOfType(typeof(GamepadController)) as GamepadController;
        
        if(sharedInstance == null){
          Debug.Log("Could not locate a GamepadController object. You have to have exactly one GamepadController in the scene.");
        }
      }
      
      return sharedInstance;
    }
  }
  
  /// <summary>
  /// Reads the -gamepadActive and -demoMode flags from the build-time config and the
  /// autoPlayIsActive key. It then sets up InControl and subscribes to the tap notification, and
  /// only after that sets gamepadIsReady, which Update waits for. checkForGamepad is switched on
  /// only when the -gamepadActive flag was given.
  /// </summary>
  private void bootstrap(){
    if(BBConfigManager.instance.buildTimeConfigScript != null && BBConfigManager.instance.buildTimeConfigScript.argBoolForFlag("-gamepadActive", false)){
      gamepadIsActive = true;
    }
    
    if(BBConfigManager.instance.buildTimeConfigScript != null && BBConfigManager.instance.buildTimeConfigScript.argBoolForFlag("-demoMode", false)){
      demoMode = true;
    }
    
    if(BBConfigManager.instance.boolForKey("autoPlayIsActive")){
      autoPlayIsActive = true;
    }
    else{
      autoPlayIsActive = false;
    }
    
    
    if(gamepadIsActive){
      checkForGamepad = true;
    }
    InControl.InputManager.Setup();
    // The notification name is the same as the tap handler method below.
    BBNotificationServer.instance.addObserver(gameObject, "BBScrollControllerDidRegisterTap");
    Debug.Log("InControl (version " + InControl.InputManager.Version + ")");  
    
    gamepadIsReady = true;
  }
  
  /// <summary>
  /// A screen tap hands control back to touch. It turns off gamepad and demo mode and marks input
  /// as seen, which stops the demo autoplay timer in Update. Taps are ignored while the multi-touch
  /// debug hold sets ignoreTouch.
  /// </summary>
  public void BBScrollControllerDidRegisterTap(){
    if(!ignoreTouch){
      gamepadIsActive = false;
      gamepadHasBeenPressed = true;
      demoMode = false;
    }
  }
  
  /// <summary>
  /// Only the last pushed responder gets input. popResponder removes the first occurrence of the
  /// given responder wherever it sits, not only the top.
  /// </summary>
  private List<InputResponder> gamepadResponders = new List<InputResponder>();
  
  public void pushResponder(InputResponder responder){
    gamepadResponders.Add(responder);
  }
  
  public void popResponder(InputResponder responder){
    gamepadResponders.Remove(responder);
  }
  
  public float autoRestartSeconds = 60;
  public float autoDarkenSeconds = 55;
  /// <summary>
  /// Seconds of untouched demo mode before autoplay starts. Update counts this field down in place.
  /// </summary>
  public float autoplayCutoff    = 20;
  
  /// <summary>
  /// Seconds between autoplay moves.
  /// </summary>
  public float autoInputDelay    = 2;
  
  private bool gamepadHasBeenPressed = false;
  
  /// <summary>
  /// Seconds the multi-touch hold still has to last. It is reset to threeFingerDebugCutoff whenever
  /// the hold ends or fires.
  /// </summary>
  private float threeFingerDownTime = 5;
  public  float threeFingerDebugCutoff = 5;
  
  private bool debugDidPop = false;
  
  /// <summary>
  /// Blocks responders until Update has counted inputCountdown down to zero. At 60 fps, 0.5 seconds
  /// clears in about 30 frames.
  /// </summary>
  public static void bumpInputCountdown(){
    instance.inputCountdown = 0.5f;
  }
  
  /// <summary>
  /// Counted down once for each frame in which both triggers and both bumpers are held. Nothing
  /// refills it, so 201 such frames in total turn autoplay on.
  /// </summary>
  public int gamepadAutoPlayCount = 200;
  
  public static bool canProcessInput(){
    if(instance.inputCountdown <=0){
      return true;
    }
    return false;
  }
  
  /// <summary>
  /// Latches for stick flicks. A flag is set when the stick goes past 0.9 in that direction, and
  /// the move fires once, when the stick falls back inside the threshold.
  /// </summary>
  bool rightStickPressedUp    = false;
  bool rightStickPressedDown  = false;
  bool rightStickPressedRight = false;
  bool rightStickPressedLeft  = false;
  
  bool leftStickPressedUp     = false;
  bool leftStickPressedDown   = false;
  bool leftStickPressedRight  = false;
  bool leftStickPressedLeft   = false;
  
  public bool gamepadIsActive = false;
  public bool checkForGamepad = false;
  
  private bool gamepadIsReady = false;
  
  public float inputCountdown;
  
  /// <summary>
  /// Counts D-pad left presses that come less than a second apart. lastLeft holds the seconds left
  /// in that window. Five or more quick lefts followed by a right trigger release restart the game.
  /// </summary>
  public int dpadLeftCount  = 0;
  float lastLeft = 0;
  
  /// <summary>
  /// Left trigger presses since the last right bumper press. More than six followed by a right
  /// bumper opens the gear screen.
  /// </summary>
  public int leftTriggerCount = 0;
  
  /// <summary>
  /// Leaves gamepad mode and reloads the scene at build index 0.
  /// </summary>
  public void autoRestart(){
    gamepadIsActive = false;
    Application.LoadLevel(0);
  }
  
  public bool gearScreenLoaded = false;
  /// <summary>
  /// The flag makes the next Action1 release or right bumper press close the screen again through
  /// unloadGearScreen.
  /// </summary>
  public void loadGearScreen(){
    gearScreenLoaded = true;
    BBNotificationServer.instance.postNotification("BBShowLoadingPanel");
    Debug.Log("LOAD GEAR");
  }
  
  public void unloadGearScreen(){
    gearScreenLoaded = false;
    BBNotificationServer.instance.postNotification("BBHideLoadingPanel");
    Debug.Log("UNLOAD GEAR");
  }
  
  /// <summary>
  /// Acts like a player on the top responder: it moves down a random number of times, then presses
  /// action 1. The int Random.Range excludes its maximum, so with 4 buttons moveCount is 0 to 3,
  /// and with no buttons it is 0.
  /// </summary>
  public void autoPlay(){
    if(gamepadResponders.Count == 0){
      return;
    }
    
    InputResponder currentGamepadDelegate = gamepadResponders[gamepadResponders.Count-1];
    int moveCount = Random.Range(0, currentGamepadDelegate.radioButtonCount());
    
    for(int i = 0; i < moveCount; i++){
      currentGamepadDelegate.moveSelectionDown();
    }
    
    currentGamepadDelegate.action1();
  }
  
  
  /// <summary>
  /// Set from the device direction before the throttle check, so these values keep updating while
  /// input is blocked. Held arrow keys in checkForMediaKeys override them.
  /// </summary>
  public float xValue = 0;
  public float yValue = 0;
  
  
  public float autoInputCountdown = 0;
  
  public float secondsSinceLastInput = 0;
  
  public bool didDarken        = false;
  
  public bool autoPlayIsActive = false;
  
  public bool demoMode         = false;
 
  /// <summary>
  /// True while more than three fingers are down, so the tap handler leaves gamepad mode alone.
  /// </summary>
  bool ignoreTouch = false;
  /// <summary>
  /// Four or more touches held for threeFingerDebugCutoff seconds (5 by default) turn on gamepad
  /// mode and autoplay and keep the screen awake. It returns true while those touches are down.
  /// After firing it keeps returning true until every finger has lifted, and Update skips all input
  /// meanwhile. Only then are the timer and flags reset.
  /// </summary>
  public bool checkForThreeFingerDebug(){
    if(Input.touchCount > 3){
      threeFingerDownTime-=Time.deltaTime;
      
      Debug.Log("THREE FINGERS! COUNTDOWN " + threeFingerDownTime);
      ignoreTouch = true;
      
      if(threeFingerDownTime<=0){
        Debug.Log("BOOM! SHOW DEBUG");
        threeFingerDownTime = threeFingerDebugCutoff;
        gamepadIsActive = true;
        autoPlayIsActive = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        ignoreTouch = true;
        debugDidPop = true;
      }
      
      return true;
    }
    else if(debugDidPop){
      
      if(Input.touchCount > 0){
        return true;
      }
      
    }
    
    debugDidPop = false;
    threeFingerDownTime = threeFingerDebugCutoff;
    ignoreTouch = false;
    return false;
  }
  
  
  /// <summary>
  /// Maps a button letter or digit to the sprite chosen by setControllerSpriteNames. Anything else,
  /// including uppercase letters, falls back to the A sprite.
  /// </summary>
  public string spriteNameForType(string type){
    if(type == "a" || type == "1"){
      return aButtonSpriteName;
    }
    else if(type == "b" || type == "2"){
      return bButtonSpriteName;
    }
    else if(type == "x" || type == "3"){
      return xButtonSpriteName;
    }
    else if(type == "y" || type == "4"){
      return yButtonSpriteName;
    }
    return aButtonSpriteName;
  }
  
  public string controllerName   = string.Empty;
  public string xboxA            = "360_A";
  public string xboxB            = "360_B";
  public string xboxY            = "360_Y";
  public string xboxX            = "360_X"; 
  
  public string psA              = "PS3_Cross";
  public string psY              = "PS3_Triangle";
  public string psB              = "PS3_Circle";
  public string psX              = "PS3_Square";
  
  public string steamA           = "Steam_A_Round";
  public string steamB           = "Steam_B_Round";
  public string steamY           = "Steam_Y_Round";
  public string steamX           = "Steam_X_Round";
  
  public string firetvA          = "firetv_s";
  public string firetvB          = "Steam_B_Round";
  public string firetvY          = "firetv_menu";
  public string firetvX          = "firetv_back";
  
  public string aButtonSpriteName = string.Empty;
  public string yButtonSpriteName = string.Empty;
  public string bButtonSpriteName = string.Empty;
  public string xButtonSpriteName = string.Empty;
  
  private bool spriteNamesSet     = false;
  
  /// <summary>
  /// Does nothing when the device name is unchanged. Because controllerName starts empty, an empty
  /// first name leaves all sprite names empty. A config key forces the steam* set for every device.
  /// Otherwise the lowercased name picks the firetv* set for the two remote names and the xbox* set
  /// for the game controller name. Names containing "ps3" or "ps4" get the ps* set, and any other
  /// name gets the xbox* set.
  /// </summary>
  public void setControllerSpriteNames(string inputDeviceName){
    if(inputDeviceName.Length == controllerName.Length && inputDeviceName == controllerName){ return; }
    controllerName = inputDeviceName;
    // Cleared so the check further down sees that no sprite has been chosen yet.
    aButtonSpriteName = string.Empty;
    
    if(BBConfigManager.instance.boolForKey("usesteamgamepadbuttons")){
      
      aButtonSpriteName = steamA;
      bButtonSpriteName = steamB;
      yButtonSpriteName = steamY;
      xButtonSpriteName = steamX;
        
      return;
    }
    
    if(inputDeviceName.ToLower().Contains("amazon fire tv remote")){
      
      aButtonSpriteName = firetvA;
      bButtonSpriteName = firetvB;
      yButtonSpriteName = firetvY;
      xButtonSpriteName = firetvX;
      
      return;
    }
    else if(inputDeviceName.ToLower().Contains("unknown device (amazon)")){
      
      aButtonSpriteName = firetvA;
      bButtonSpriteName = firetvB;
      yButtonSpriteName = firetvY;
      xButtonSpriteName = firetvX;
      
      return;
    }
    else if(inputDeviceName.ToLower().Contains("amazon fire game controller")){
      
      aButtonSpriteName = xboxA;
      bButtonSpriteName = xboxB;
      yButtonSpriteName = xboxY;
      xButtonSpriteName = xboxX;
      
      return;
    }
    
    
    if(aButtonSpriteName.Length == 0){
      
      if(inputDeviceName.ToLower().Contains("ps4") || inputDeviceName.ToLower().Contains("ps3")){
        
        aButtonSpriteName = psA;
        bButtonSpriteName = psB;
        yButtonSpriteName = psY;
        xButtonSpriteName = psX;
        
      } else {
        
        aButtonSpriteName = xboxA;
        bButtonSpriteName = xboxB;
        yButtonSpriteName = xboxY;
        xButtonSpriteName = xboxX;
      }
    }
  }
  
  void Update(){
    if(!gamepadIsReady){
      return;
    }
    
    // The multi-touch debug hold takes precedence and suppresses all gamepad handling while it
    // lasts.
    if(checkForThreeFingerDebug()){
      return;
    }
    
    if(!gamepadIsActive){
      if(!checkForGamepad){
        return;
      }
    } 
    
    // Device state is refreshed only here, so frames that returned above do not poll the device.
    InControl.InputManager.Update();
    
    var inputDevice = InControl.InputManager.ActiveDevice;
    
    // Before gamepad mode is on, an Action1 release only switches it on and refreshes the top
    // responder's highlight. The press itself is not forwarded. Without that release the frame
    // goes on to normal handling.
    if(!gamepadIsActive){
      if(checkForGamepad){
        if(inputDevice.Action1.WasReleased){
          gamepadIsActive = true;
          
          if(gamepadResponders.Count == 0){ return; }
          
          gamepadResponders[gamepadResponders.Count-1].gamepadBecameActive();
          return;
        }
      }
    }
    
    
    xValue = inputDevice.Direction.Vector.x;
    yValue = inputDevice.Direction.Vector.y;
     
    
    // While the countdown is zero or above, the frame only ticks it down. Because the countdown
    // starts at 0, even the first frame is consumed here.
    if(inputCountdown >= 0){
      inputCountdown-=Time.deltaTime;
      return;
    }
    
    // Autoplay replaces player input. Every autoInputDelay seconds it makes one autoPlay move and
    // ignores the device, and the first move happens at once because the countdown starts at 0.
    if(autoPlayIsActive){
      autoInputCountdown-=Time.deltaTime;
      
      if(autoInputCountdown <= 0){
        autoPlay();
        autoInputCountdown = autoInputDelay;
      }
      return;
    }
    
    // Sprite names are refreshed only outside autoplay.
    setControllerSpriteNames(inputDevice.Name);
    
    if(inputCountdown >= 0){
      inputCountdown-=Time.deltaTime;
      return;
    }
    
    if(gamepadResponders.Count == 0){
      return;
    }
    
    
    InputResponder currentGamepadDelegate = gamepadResponders[gamepadResponders.Count-1];
    
    // Holding both triggers and both bumpers counts gamepadAutoPlayCount down. Once the count
    // passes below zero, autoplay takes over on the next frame, and this frame still handles the
    // presses below.
    if(inputDevice.RightTrigger.IsPressed 
        && inputDevice.RightBumper.IsPressed 
        && inputDevice.LeftBumper.IsPressed 
        && inputDevice.LeftTrigger.IsPressed){
      
      gamepadAutoPlayCount--;
      ConsoleText.Log("debug --> " + gamepadAutoPlayCount);
      if(gamepadAutoPlayCount <0){
        autoPlayIsActive = true;
      }
    }
    
    // Restart gesture: a right trigger release while five or more quick D-pad lefts are still
    // inside their one-second window.
    if(inputDevice.RightTrigger.WasReleased){
      if(dpadLeftCount > 4){
        if(lastLeft > 0){
          autoRestart();
          return;
        }
      }
    }
    
    // Ages the window opened by a D-pad left, and the left count resets when the window runs out.
    // Once lastLeft drops below zero this stops ticking until the next left press.
    if(lastLeft >=0){
      lastLeft-=Time.deltaTime;
      if(lastLeft <=0){
        dpadLeftCount = 0;
      }
    }
    
    // In demo mode, autoplay starts after autoplayCutoff seconds with no tap while the device's
    // LastChangeTick is still 0. Any other case marks input as seen, and since nothing clears that
    // flag, this timer stops for good.
    if(demoMode && !gamepadHasBeenPressed && inputDevice.LastChangeTick == 0){
      autoplayCutoff-=Time.deltaTime;
      if(autoplayCutoff < 0){
        autoPlayIsActive = true;  
        return; 
      }
    }
    else{
      gamepadHasBeenPressed = true;
    }
    
    // Face buttons are checked in the order 1, 4, 2, 3. The first release found ends the frame, so
    // no directions are handled on that frame.
    if(inputDevice.Action1.WasReleased){
      currentGamepadDelegate.action1();
      if(gearScreenLoaded){
        unloadGearScreen();
      }
      return;
    }
    
    if(inputDevice.Action4.WasReleased){
      currentGamepadDelegate.action4();
      return;
    }
    
    if(inputDevice.Action2.WasReleased){
       currentGamepadDelegate.action2();
       return;
    }
    
    if(inputDevice.Action3.WasReleased){
      currentGamepadDelegate.action3();
      return;
    }
    
    // Triggers, bumpers and the D-pad all move the selection, and unlike face buttons several of
    // them can fire in the same frame.
    if(inputDevice.RightTrigger.WasPressed){
      currentGamepadDelegate.moveSelectionDown();
    }
    
    // Closes any open gear screen, then reopens it if the left trigger was pressed more than six
    // times since the last right bumper. The count resets either way.
    if(inputDevice.RightBumper.WasPressed){
      currentGamepadDelegate.moveSelectionDown();
      if(gearScreenLoaded){
        unloadGearScreen();
      }
      
      if(leftTriggerCount > 6){
        loadGearScreen();
      }
      leftTriggerCount = 0;
    }
    
    if(inputDevice.DPadDown.WasPressed){
      currentGamepadDelegate.moveSelectionDown();
    }
    
    if(inputDevice.LeftBumper.WasPressed){
      currentGamepadDelegate.moveSelectionUp();
    }
    
    if(inputDevice.LeftTrigger.WasPressed){
      currentGamepadDelegate.moveSelectionUp();
      leftTriggerCount++;
    }
    
    if(inputDevice.DPadUp.WasPressed){
      currentGamepadDelegate.moveSelectionUp();
    }
    
    if(inputDevice.DPadRight.WasPressed){
      currentGamepadDelegate.moveSelectionRight();
    }
    
    if(inputDevice.DPadLeft.WasPressed){
      dpadLeftCount++;
      lastLeft = 1;
      currentGamepadDelegate.moveSelectionLeft();
    }
    
    // Flicks fire on return. For example, pushing up to 1.0 sets the latch, and moveSelectionUp
    // runs on the frame the stick falls back below 0.9.
    if(rightStickPressedUp && inputDevice.RightStickY < 0.9f){
      rightStickPressedUp = false;
      currentGamepadDelegate.moveSelectionUp();
    }
    
    if(inputDevice.RightStickY > 0.9f){
      rightStickPressedUp = true;
    }
    
    if(rightStickPressedRight && inputDevice.RightStickX < 0.9f){
      rightStickPressedRight = false;
      currentGamepadDelegate.moveSelectionRight();
    }
    
    if(inputDevice.RightStickX > 0.9f){
      rightStickPressedRight = true;
    }
    
    if(rightStickPressedLeft && inputDevice.RightStickX > -0.9f){
      rightStickPressedLeft = false;
      currentGamepadDelegate.moveSelectionLeft();
    }
    
    if(inputDevice.RightStickX < -0.9f){
      rightStickPressedLeft = true;
    }
    
    if(rightStickPressedDown && inputDevice.RightStickY > -0.9f){
      rightStickPressedDown = false;
      currentGamepadDelegate.moveSelectionDown();
    }
    
    if(inputDevice.RightStickY < -0.9f){
      rightStickPressedDown = true;
    }
    


    // ## LEFT STICK

    if(leftStickPressedUp && inputDevice.LeftStickY < 0.9f){
      leftStickPressedUp = false;
      currentGamepadDelegate.moveSelectionUp();
    }
    
    if(inputDevice.LeftStickY > 0.9f){
      leftStickPressedUp = true;
    }
    
    if(leftStickPressedDown && inputDevice.LeftStickY > -0.9f){
      leftStickPressedDown = false;
      currentGamepadDelegate.moveSelectionDown();
    }
    
    if(inputDevice.LeftStickY < -0.9f){
      leftStickPressedDown = true;
    }
    
    if(leftStickPressedRight && inputDevice.LeftStickX < 0.9f){
      leftStickPressedRight = false;
      currentGamepadDelegate.moveSelectionRight();
    }
    
    if(inputDevice.LeftStickX > 0.9f){
      leftStickPressedRight = true;
    }
    
    if(leftStickPressedLeft && inputDevice.LeftStickX > -0.9f){
      leftStickPressedLeft = false;
      currentGamepadDelegate.moveSelectionLeft();
    }
    
    if(inputDevice.LeftStickX < -0.9f){
      leftStickPressedLeft = true;
    }
    
    // Keyboard and joystick keys reach the same responder as the device does. The result only
    // decides an early return at the end of the frame.
    if(checkForMediaKeys(currentGamepadDelegate)){
      return;
    }
  }
  
  /// <summary>
  /// Held arrow keys override xValue and yValue. Then the first key pressed this frame, checked in
  /// the order up, down, left, right, joystick button 0, Escape, Menu, goes to the responder and
  /// true is returned. Escape maps to action3 and Menu to action4.
  /// </summary>
  public bool checkForMediaKeys(InputResponder currentGamepadDelegate){
    if(Input.GetKey(KeyCode.UpArrow)){
      yValue = 1;
    }
    
    if(Input.GetKey(KeyCode.DownArrow)){
      yValue = -1;
    }
    
    if(Input.GetKey(KeyCode.LeftArrow)){
      xValue = -1;
    }
    
    if(Input.GetKey(KeyCode.RightArrow)){
      xValue = 1;
    }
    
    if(Input.GetKeyDown(KeyCode.UpArrow)){
      currentGamepadDelegate.moveSelectionUp();
      return true;
    }
      
    if(Input.GetKeyDown(KeyCode.DownArrow)){
      currentGamepadDelegate.moveSelectionDown();
      return true;
    }
    
    if(Input.GetKeyDown(KeyCode.LeftArrow)){
      currentGamepadDelegate.moveSelectionLeft();
      return true;
    }
      
    if(Input.GetKeyDown(KeyCode.RightArrow)){
      currentGamepadDelegate.moveSelectionRight();
      return true;
    }
    
    if(Input.GetKeyDown(KeyCode.JoystickButton0)){
      currentGamepadDelegate.action1();
      return true;
    }
      
    if(Input.GetKeyDown(KeyCode.Escape)){
      currentGamepadDelegate.action3();
      return true;
    }  
    
    if(Input.GetKeyDown(KeyCode.Menu)){
      currentGamepadDelegate.action4();
      return true;
    }
    
    return false;
  }
}
