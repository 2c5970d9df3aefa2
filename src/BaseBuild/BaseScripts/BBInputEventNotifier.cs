/*
 * Waits for a key, a left click or a touch, then invokes a caller-set callback and, by default,
 * removes itself.
 */
using System;
using UnityEngine;

public class BBInputEventNotifier : MonoBehaviour
{
    public Action completionAction;
	public bool notifyOnMouseDown = true;
	public bool notifyOnKeyDown = true;
	public bool notifyOnTouchDown = true;
	public bool destroyOnComplete = true;

	void Update()
	{
        // Input is ignored until a callback is assigned.
        if (completionAction == null)
			return;

		if( notifyOnKeyDown && Input.inputString.Length > 0 )
			notifyComplete();
		else if( notifyOnMouseDown && Input.GetMouseButtonDown( 0 ) )
			notifyComplete();
		else if( notifyOnTouchDown && Input.touchCount > 0 )
			notifyComplete();
	}

	void notifyComplete()
	{
        Debug.Log("NOTIFY COMPLETE");
        this.completionAction();

		// Destroys only this component; its GameObject stays.
		if( destroyOnComplete )
			Destroy( this );
	}
}
