using UnityEngine;

//this class is responsible for bootstrapping the game, this will be the first code that ever executes
//so have any subsystems fire that need to right at game-start in here

public class BBBootstrapper : MonoBehaviour {
	
	public GameObject[] preCloudObjects;
	
	public GameObject[] postCloudObjects;
	
	public GameObject buildTimeConfig;
	
	// Use this for initialization
	void Start () {
		// Keeps the screen awake during loading. BBCloudControllerDidLoad restores the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		
		Instantiate(buildTimeConfig);
			
		// Registered before the pre-cloud objects bootstrap, in case one of them posts the
		// notification straight away.
		BBNotificationServer.instance.addObserver(this.gameObject, "BBCloudControllerDidLoad");
		
		for(int i=0;i<preCloudObjects.Length;i++){
			preCloudObjects[i].SendMessage("bootstrap", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void BBCloudControllerDidLoad(){
		for(int i=0;i<postCloudObjects.Length;i++){
			postCloudObjects[i].SendMessage("bootstrap", SendMessageOptions.DontRequireReceiver);
		}
		// We are done.
		BBNotificationServer.instance.postNotification("BBBootstrapDidFinish");
		// Sent after every post-cloud object has bootstrapped.
		BBNotificationServer.instance.postNotification("BBLateLoadHasCompleted");
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}
}
