/*
 * Animates a content block into and out of view in one of three ways: sliding it off-screen along
 * one axis, squashing it horizontally (pop), or fading its alpha. setConfigPrefix reads the timing
 * and transition types from config. A typical sequence is goToPreMoveIn to park the block at its
 * start, moveIn to animate it to its parent's origin, then preMoveOut and moveOut (or
 * moveOutImmediate) to send it away. Progress is announced through SendMessage hooks such as
 * moveInWillStart, moveInDidFinish, moveOutDidBegin and moveOutDidFinish, and alpha changes are
 * broadcast to children as setAlpha. The completion stored by preMoveOut runs after the block has
 * left and after any destruction has been requested.
 */
using UnityEngine;
using System;
using AssemblyCSharp;

public class BBContentBlockMover : MonoBehaviour {
	public BBTransitionType moveInTransitionType = BBTransitionType.fromBottom;
	public BBTransitionType moveOutTransitionType = BBTransitionType.fromBottom;
	public float easeIn = 0.3f;
	public float easeOut = 0.3f;
	public string configPrefix;
	public bool destroyOnMoveOut;
	public bool playSwooshInSound = true;
	public bool playSwooshOutSound = true;
	/// <summary>
	/// Set by preMoveOut and invoked at the end of moveOut or moveOutImmediate; when it is null,
	/// nothing runs.
	/// </summary>
	public Action moveOutCompletion;
	
	/// <summary>
	/// Keys are built from the prefix, so the prefix "title" reads "title block move in
	/// transition". Transition strings override the current type only when they are present, while
	/// ease times fall back to the "default block ease in" and "default block ease out" keys when
	/// the prefixed key holds no object.
	/// </summary>
	public void setConfigPrefix(string newConfigPrefix) {
		this.configPrefix = newConfigPrefix;
		
		//get transition types
		string moveInString = BBConfigManager.instance.stringForKey(this.configPrefix + " block move in transition");
		if( moveInString != null ) {
			this.moveInTransitionType = BBAnimationHelper.transitionTypeWithString(moveInString);
		}
		
		string moveOutString = BBConfigManager.instance.stringForKey(this.configPrefix + " block move out transition");
		if( moveOutString != null ) {
			this.moveOutTransitionType = BBAnimationHelper.transitionTypeWithString(moveOutString);
		}
		
		string easeInString = this.configPrefix + " block ease in";
		if( BBConfigManager.instance.objectForKey( easeInString ) == null ) {
			this.easeIn = BBConfigManager.instance.floatForKey("default block ease in");
		} else {
			this.easeIn = BBConfigManager.instance.floatForKey(easeInString);
		}
		
		string easeOutString = this.configPrefix + " block ease out";
		if( BBConfigManager.instance.objectForKey( easeOutString ) == null ) {
			this.easeOut = BBConfigManager.instance.floatForKey("default block ease out");
		} else {
			this.easeOut = BBConfigManager.instance.floatForKey(easeOutString);
		}
	}
	
	/// <summary>
	/// Parks the block where moveIn will start it. For fadeIn the position stays as it is, and
	/// children are made fully transparent instead.
	/// </summary>
	public void goToPreMoveIn() {
		this.transform.localPosition = this.moveInStart(this.moveInTransitionType);
		
		if( this.moveInTransitionType == BBTransitionType.fadeIn ) {
			this.BroadcastMessage("setAlpha", 0f, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Changes only one axis of the current local position. With Screen.height 1080, fromTop gives
	/// y 2160 and fromBottom gives y -4320, while fromLeft and fromRight use minus and plus two
	/// screen widths on x. Any other type, such as pop or fadeIn, returns the position unchanged.
	/// moveOut reuses this method for its exit point.
	/// </summary>
	public Vector3 moveInStart(BBTransitionType transitionType) {
		Vector3 finalPosition = this.transform.localPosition;
		
		if( transitionType == BBTransitionType.fromTop ) {
			finalPosition.y = Screen.height * 2f;
			return finalPosition;
		} else if( transitionType == BBTransitionType.fromBottom ) {
			finalPosition.y = Screen.height * -4f;
			return finalPosition;
		} else if( transitionType == BBTransitionType.fromLeft ) {
			finalPosition.x = Screen.width * -2f;
			return finalPosition;
		} else if( transitionType == BBTransitionType.fromRight ) {
			finalPosition.x = Screen.width * 2f;
			return finalPosition;
		}
		
		return finalPosition;
	}
	
	public void moveIn() {
		Transform blockTransform = this.transform;
		
		Vector3 startingPosition = blockTransform.localPosition;
		// The block always comes to rest on its parent's origin.
		Vector3 endPosition = Vector3.zero;
		
		bool fadeIn = false;
		
		Vector3 parkingScale = blockTransform.localScale;
		Vector3 showScale = blockTransform.localScale;
		
		if( this.moveInTransitionType == BBTransitionType.pop ) {
			// Pop starts nearly flat on x, so a scale of 2 becomes 0.002, and then grows back to
			// the saved scale along the overshoot curve.
			parkingScale.x *= 0.001f;
		}
		
		if( this.moveInTransitionType == BBTransitionType.fadeIn ) {
			fadeIn = true;
			
			this.BroadcastMessage("setAlpha", 0f, SendMessageOptions.DontRequireReceiver);
		} else {
			this.BroadcastMessage("setAlpha", 1f, SendMessageOptions.DontRequireReceiver);
		}
		
		// Applied before the animation starts so that a pop block is already flat on its first
		// frame.
		blockTransform.localScale = parkingScale;
		
		AnimationCurve easingCurve = BBAnimationHelper.instance.easeInEaseOut;	
		if( this.moveInTransitionType == BBTransitionType.pop ) {
			easingCurve = BBAnimationHelper.instance.overshoot;
		}
		
		this.SendMessage("moveInWillStart", SendMessageOptions.DontRequireReceiver);
		
		// This flag forces a 0.1 second move, and the shortened value stays on the field for later
		// calls.
		if( BBConfigManager.instance.boolForKey("no delay on move in") ) {
			this.easeIn = 0.1f;
		}
		
		if( this.playSwooshInSound ) {
			// The sound plays halfway through the move, for example 0.15 s into a 0.3 s ease.
			BBAnimationHelper.playAfterDelay(this, this.easeIn / 2f, delegate () {
				BBSoundFX.instance.PlaySwooshIn();
			}); 
		}
		
		// fadeIn only changes alpha. Every other type interpolates position and scale without
		// clamping, so the overshoot curve can carry the block past its target.
		BBAnimationHelper.lerpMe(this, this.easeIn, delegate (float lerpValue) {
			if( fadeIn ) {
				float currentAlpha = Mathf.Lerp(0f, 1f, lerpValue);
				this.BroadcastMessage("setAlpha", currentAlpha, SendMessageOptions.DontRequireReceiver);
			} else {
				blockTransform.localPosition = BBAnimationHelper.lerpNoClamp(startingPosition, endPosition, lerpValue);
				blockTransform.localScale = BBAnimationHelper.lerpNoClamp(parkingScale, showScale, lerpValue);
			}
		}, delegate () {
			// Snaps to the exact final alpha, position and scale so the block rests precisely at
			// the end whatever the last sampled curve value was.
			if( fadeIn ) {
				this.BroadcastMessage("setAlpha", 1f, SendMessageOptions.DontRequireReceiver);
			} else {
				blockTransform.localPosition = endPosition;
				blockTransform.localScale = showScale;
			}
			
			this.SendMessage("moveInDidFinish", SendMessageOptions.DontRequireReceiver);
		}, easingCurve);
	}
	
	/// <summary>
	/// Stores the completion, then moves the block under the staging node. The only exception is a
	/// BBBelreLinPrefab whose layer is neither scrollBack nor scrollFront, which stays where it is.
	/// Assigning transform.parent keeps the world position, so the block does not jump.
	/// </summary>
	public void preMoveOut(Action completion) {
		this.moveOutCompletion = completion;
		
		BBBelreLinPrefab mmPrefab = (BBBelreLinPrefab)this.GetComponent( typeof( BBBelreLinPrefab ) );
		
		if( mmPrefab != null ) {
			if( mmPrefab.mmLayer() == BBMMPrefabLayer.scrollBack || mmPrefab.mmLayer() == BBMMPrefabLayer.scrollFront ) {
				this.transform.parent = BBMasterLayout.instance.stagingNode.transform;
			}
		} else {
			this.transform.parent = BBMasterLayout.instance.stagingNode.transform;
		}
	}
	
	/// <summary>
	/// Skips the animation entirely. It sends both move-out hooks back to back, then handles
	/// destruction and the completion. Destroy takes effect at the end of the frame, so the
	/// completion still runs.
	/// </summary>
	public void moveOutImmediate() {
		this.SendMessage("moveOutDidBegin", SendMessageOptions.DontRequireReceiver);
		this.SendMessage("moveOutDidFinish", SendMessageOptions.DontRequireReceiver);
		
		if( this.destroyOnMoveOut ) {
			// Stops coroutines on every behaviour in the hierarchy, then notifies this object and
			// its ancestors, and finally queues destruction.
			this.BroadcastMessage("StopAllCoroutines");
			this.SendMessage("blockWillBeDestroyed", SendMessageOptions.DontRequireReceiver);
			this.SendMessageUpwards("contentWasDestroyed", SendMessageOptions.DontRequireReceiver);
			Destroy(this.gameObject);
		}
		
		if( this.moveOutCompletion != null ) {
			this.moveOutCompletion();
		}
	}
	
	/// <summary>
	/// Calls moveOut by name through Invoke after delay seconds.
	/// </summary>
	public void moveOutWithDelay(float delay ) {
		this.Invoke("moveOut", delay);
	}
	
	public void moveOut() {
		this.SendMessage("moveOutDidBegin", SendMessageOptions.DontRequireReceiver);
		
		Transform blockTransform = this.transform;
		
		BBBelreLinPrefab mmPrefab = (BBBelreLinPrefab)this.GetComponent( typeof( BBBelreLinPrefab ) );
		
		if( mmPrefab != null ) {
			if( mmPrefab.mmLayer() == BBMMPrefabLayer.scrollBack || mmPrefab.mmLayer() == BBMMPrefabLayer.scrollFront ) {
				this.transform.parent = BBMasterLayout.instance.stagingNode.transform;
			}
		} else {
			this.transform.parent = BBMasterLayout.instance.stagingNode.transform;
		}
		
		// Read after the reparenting, so the slide starts from where the block currently sits in
		// its new parent's space.
		Vector3 startingPosition = blockTransform.localPosition;
		// The exit reuses the move-in start table, so fromBottom leaves downward to y = -4 screen
		// heights.
		Vector3 endPosition = this.moveInStart(this.moveOutTransitionType);
		
		bool fadeIn = false;
		
		Vector3 startScale = blockTransform.localScale;
		Vector3 endScale = startScale;
		
		// On exit, pop shrinks x to 0.001 of its size, following the easeOut curve.
		if( this.moveOutTransitionType == BBTransitionType.pop ) {
			endScale.x *= 0.001f;
		}
		
		if( this.moveOutTransitionType == BBTransitionType.fadeIn ) {
			fadeIn = true;
		}
		
		blockTransform.localScale = startScale;
		
		AnimationCurve easingCurve = BBAnimationHelper.instance.easeInEaseOut;	
		if( this.moveOutTransitionType == BBTransitionType.pop ) {
			easingCurve = BBAnimationHelper.instance.easeOut;
		}
		
		if( BBConfigManager.instance.boolForKey("no delay on move in") ) {
			this.easeOut = 0.1f;
		}
		
		if( this.playSwooshOutSound ) {
			// Unlike the move-in sound, this one plays immediately.
			BBSoundFX.instance.PlaySwooshOut();
		}
		
		BBAnimationHelper.lerpMe(this, this.easeOut, delegate (float lerpValue) {
			if( fadeIn ) {
				float currentAlpha = Mathf.Lerp(1f, 0f, lerpValue);
				this.BroadcastMessage("setAlpha", currentAlpha, SendMessageOptions.DontRequireReceiver);
			} else {
				blockTransform.localPosition = BBAnimationHelper.lerpNoClamp(startingPosition, endPosition, lerpValue);
				blockTransform.localScale = BBAnimationHelper.lerpNoClamp(startScale, endScale, lerpValue);
			}
		}, delegate () {
			if( fadeIn ) {
				this.BroadcastMessage("setAlpha", 0f, SendMessageOptions.DontRequireReceiver);
			} else {
				blockTransform.localPosition = endPosition;
				blockTransform.localScale = endScale;
			}
			
			this.SendMessage("moveOutDidFinish", SendMessageOptions.DontRequireReceiver);
			
			// Destruction happens after moveOutDidFinish is sent, so listeners receive it while
			// the object is still alive.
			if( this.destroyOnMoveOut ) {
				this.BroadcastMessage("StopAllCoroutines");
				this.SendMessage("blockWillBeDestroyed", SendMessageOptions.DontRequireReceiver);
				this.SendMessageUpwards("contentWasDestroyed", SendMessageOptions.DontRequireReceiver);
				Destroy(this.gameObject);
			}
			if( this.moveOutCompletion != null ) {
				this.moveOutCompletion();
			}
		}, easingCurve);
	}
}
