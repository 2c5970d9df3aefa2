/*
 * Remembers the local position at Start and snaps back to it whenever
 * BBResetDragPositionNotification is posted.
 */
using UnityEngine;

public class BBUIDragReset : MonoBehaviour 
{
	Vector3 startPosition;
	
	void Start()
	{
		startPosition = transform.localPosition;
		BBNotificationServer.instance.addObserver(gameObject,"BBResetDragPositionNotification");
	}
	
	void BBResetDragPositionNotification()
	{
		transform.localPosition = startPosition;
	}	
}
