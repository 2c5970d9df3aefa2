using UnityEngine;


/*
  this script makes sure that a panel is only registered while it's in view,
  it should be used to append or override a BBTransitioningInterface() method
  in a BBPanel
*/

public class PanelGamepadButtonRegister : MonoBehaviour{
 
  public void panelWillMoveIn(){
    BBMasterLayout.registerButton(gameObject);
  }
  
  public void panelWillMoveOut(){
    BBMasterLayout.deregisterButton(gameObject);
  }
  
  /// <summary>
  /// popout mirrors panelWillMoveIn and popin mirrors panelWillMoveOut.
  /// </summary>
  public void popout(){   BBMasterLayout.registerButton(gameObject);   }
  public void popin(){     BBMasterLayout.deregisterButton(gameObject);  }
}
