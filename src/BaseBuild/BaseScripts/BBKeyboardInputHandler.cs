/*
 * Each frame, turns releases of the Escape, Menu and backquote keys into named notifications on
 * the shared notification server.
 */
using UnityEngine;

public class BBKeyboardInputHandler : MonoBehaviour
{
	void Update()
	{
		checkKeyboardInput();
	}

	/// <summary>
	/// The checks are independent, so several releases in one frame each post a notification.
	/// </summary>
	public void checkKeyboardInput()
	{
		// Esc
		if( Input.GetKeyUp( KeyCode.Escape ) )
			BBNotificationServer.instance.postNotification( "BBEscButtonPressed" );
		
		// Menu
		if( Input.GetKeyUp( KeyCode.Menu ) )
			BBNotificationServer.instance.postNotification( "BBMenuButtonPressed" );

		// Backquote
		if( Input.GetKeyUp( KeyCode.BackQuote ) )
			BBNotificationServer.instance.postNotification( "BBBackquoteButtonPressed" );
	}

}
