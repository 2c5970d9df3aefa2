/*
 * Runs queued actions one per frame through a single scene-wide instance, spreading work across
 * frames. Static helpers add work, pause the queue or request a resume, and Update dequeues and
 * invokes the head action while working.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IdleWorkQueue : MonoBehaviour {
	public List<Action> workQueue = new List<Action>();
	public bool working = true;
	public bool resumeQueue = false;
	
	static IdleWorkQueue sharedInstance = null;
    public static IdleWorkQueue instance {
        get {
            if (sharedInstance == null) {
                sharedInstance = FindObjectOfType(typeof(IdleWorkQueue)) as IdleWorkQueue;
                if (sharedInstance == null) {
                    Debug.Log("Could not locate a IdleWorkQueue object. You have to have exactly one IdleWorkQueue in the scene.");
                }
            }
            return sharedInstance;
        }
    }
	
	static public void addAction(Action theTask)
	{
		instance.workQueue.Add(theTask);
	}
	
	static public void addActionToFrontOfQueue(Action theTask)
	{
		instance.workQueue.Insert(0, theTask);
	}
	
	static public void halt()
	{
		instance.working = false;
	}
	
	static public void resume()
	{
		instance.resumeQueue = true;
	}
	
	public void Update()
	{
		if(resumeQueue)
		{
			working = true;
			resumeQueue = false;
			// The resume frame itself runs no action, so queued work continues on the following
			// frame.
			return;
		}
		
		if(!working) return;
		
		if (workQueue.Count == 0) {
			return;
		}

		Action next = workQueue[0];
		// Removing before Invoke lets the action queue new work, even at the front, without being
		// run again.
		workQueue.RemoveAt(0);
		next.Invoke();
	}
	

}
