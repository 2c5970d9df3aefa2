/*
 * Keeps a list of GameObjects for each notification name. A post calls SendMessage with that name
 * on each listed object, so a receiver needs a method named after the notification; objects
 * without one are passed over. postNotificationNextFrame defers the post by one frame through
 * BBAnimationHelper, which runs it on this component.
 */
using UnityEngine;
using System.Collections.Generic;

// Name-based notifications: each observer's object gets the notification name as a message.
public class BBNotificationServer : MonoBehaviour {
	
	Dictionary<string, List<GameObject>> observers = new Dictionary<string, List<GameObject>>();
	
	// SINGLETON -----------------------
	private static BBNotificationServer sharedInstance = null;
	public static BBNotificationServer instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBNotificationServer)) as BBNotificationServer;
			}
			return sharedInstance;
		}
	}
	// END SINGLETON -------------------
	
	public void addObserver(GameObject observer, string notification){
		List<GameObject> list;
		if(!observers.TryGetValue(notification, out list)){
			list = new List<GameObject>();
			observers[notification] = list;
		}
		// Adding the same object twice keeps one entry, so it gets one message per post.
		if(!list.Contains(observer)) list.Add(observer);
	}
	
	public void removeObserver(GameObject observer, string notification){
		List<GameObject> list;
		if(observers.TryGetValue(notification, out list)) list.Remove(observer);
	}
	
	public void postNotification(string notification){
		post(notification, null, false);
	}
	
	public void postNotification(string notification, object arg){
		post(notification, arg, true);
	}
	
	public void postNotificationNextFrame(string notification){
		BBAnimationHelper.playOnNextFrame(this, delegate { postNotification(notification); });
	}
	
	void post(string notification, object arg, bool hasArg){
		List<GameObject> list;
		if(notification == null || !observers.TryGetValue(notification, out list)) return;
		// Destroyed GameObjects compare equal to null in Unity, so dead observers are pruned on
		// each post.
		list.RemoveAll(observer => observer == null);
		// a copy, since receivers add and remove observers
		foreach(GameObject observer in list.ToArray()){
			// An observer destroyed by an earlier receiver during this post is skipped.
			if(observer == null) continue;
			// hasArg separates a post with a null argument from a post with none.
			if(hasArg) observer.SendMessage(notification, arg, SendMessageOptions.DontRequireReceiver);
			else observer.SendMessage(notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
