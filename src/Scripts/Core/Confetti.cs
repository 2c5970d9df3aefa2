/*
 * Two Fireworks subclasses, each subscribing to a start and an end notification. Each handler
 * method has the same name as the notification it subscribes to. Start runs all particle systems
 * and plays a sound; end stops the systems.
 */
using UnityEngine;

public class ConfettiPoppers : Fireworks {
	
	public override void setupObservers() {
		BBNotificationServer.instance.addObserver(gameObject, "StartConfettiPoppers");		
		BBNotificationServer.instance.addObserver(gameObject, "EndConfettiPoppers");		
	}
	
	public void StartConfettiPoppers() {
		startAllSystems();
		playSound();
	}
	
	public void EndConfettiPoppers() {
		stopAllSystems();
	}

}



public class ConfettiSheet : Fireworks {

	public override void setupObservers() {
		BBNotificationServer.instance.addObserver(gameObject, "StartConfettiSheet");		
		BBNotificationServer.instance.addObserver(gameObject, "EndConfettiSheet");		
	}
	
	/// <summary>
	/// This class plays the sound before starting its systems, the reverse of ConfettiPoppers.
	/// </summary>
	public void StartConfettiSheet() {
		playSound();
		startAllSystems();
	}
	
	public void EndConfettiSheet() {
		stopAllSystems();
	}

}
