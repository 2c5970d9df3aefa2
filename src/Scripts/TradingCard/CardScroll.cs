/*
 * Scrolls content sideways by moving scrollTarget's local x, and copies each move onto
 * scrollTarget2 when one is set. Input comes from pointer press and drag events (direct or
 * forwarded through proxyDrag and proxyPress), from scroll buttons, from the gamepad in LateUpdate
 * and from autoScroll. startScroll caches the content's extent in maxXPos. Drags then move the
 * content, and endScroll either snaps it back inside -maxXPos to 0 or hands the last drag delta to
 * Update for a decaying slide.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CardScroll : MonoBehaviour {
	public float gamePadScrollSpeed = 4f;
	public GameObject scrollTarget;
	public GameObject scrollTarget2;
	
	/// <summary>
	/// Minimum absolute x of the final drag delta needed to start a momentum slide; with 5, a last
	/// delta of 4 just stops.
	/// </summary>
	public float momentumCutoff = 5f;
	public float slowdown = 0.25f;
	
	/// <summary>
	/// Largest child x of scrollTarget, from scrollMaxX; its negative is the content's left limit.
	/// </summary>
	private float maxXPos;
	
	/// <summary>
	/// Most recent drag delta; after release its x becomes the per-frame slide speed.
	/// </summary>
	private Vector2 lastDelta;
	
	private bool doSlide = false;
	
	public bool isDown = false;
	public bool didDrag = false;
	
	/// <summary>
	/// A release ends the scroll only after a drag, so a plain tap never snaps or slides.
	/// </summary>
	public void OnPress(bool isPressed){
		if (isPressed){
			startScroll();
		} else {
			if (didDrag){
				endScroll();
			}
		}
	}
	
	public void OnClick(){
		if (didDrag == false){
			Debug.Log("CLICK CLICK");
		}
		didDrag = false;
	}
	
	/// <summary>
	/// Instant shift left by amount, with no clamping or didScroll; with 0 it only copies
	/// scrollTarget's position onto scrollTarget2.
	/// </summary>
	public void attractScroll(float amount){
		
		Vector3 currentPosition = scrollTarget.transform.localPosition;	
		currentPosition.x -= amount;
		
		scrollTarget.transform.localPosition = currentPosition;
		if (scrollTarget2 != null){
			scrollTarget2.transform.localPosition = currentPosition;			
		}
		
	}
	
	public float buttonScrollAmount = 250f;
	public float buttonScrollAmountMax = 50f;
	
	public void buttonScrollLeft(){
		buttonScroll(-buttonScrollAmount);
	}
	
	public void buttonScrollRight(){
		buttonScroll(buttonScrollAmount);
	}
	
	public void buttonScrollStop(){
		StopCoroutine("buttonScrollLoop");
	}
	
	public void buttonScrollLeftStart(){
		StopCoroutine("buttonScrollLoop");
		StartCoroutine("buttonScrollLoop", -buttonScrollAmount);
	}
		
	public void buttonScrollRightStart(){
		StopCoroutine("buttonScrollLoop");
		StartCoroutine("buttonScrollLoop", buttonScrollAmount);
	}

	/// <summary>
	/// Held-button loop: each pass lerps the content by scrollSpeed over one frame, then grows the
	/// speed by 1% while it stays under buttonScrollAmountMax. With the defaults 250 and 50 it
	/// never grows, since 252.5 exceeds 50. Passing 50 beyond either end (x 50, or -50 - maxXPos)
	/// stops the loop through endScroll, which snaps back into range.
	/// </summary>
	IEnumerator buttonScrollLoop(float amount){
		float scrollSpeed = amount;
		while (true){
			
			Vector3 startPos = scrollTarget.transform.localPosition;
			
			Vector3 endPos = scrollTarget.transform.localPosition;
			endPos.x -= scrollSpeed;
			
			
			maxXPos = scrollMaxX();
			
			if (scrollTarget.transform.localPosition.x >= 50f){
				endPos.x = 50f;	
			}
			
			if (scrollTarget.transform.localPosition.x <= (-50f - maxXPos)){
				endPos.x = -50f - maxXPos;
			}
			
			
			
			
			BBAnimationHelper.lerpMe(this, Time.deltaTime, delegate(float lerpValue) {
				scrollTarget.transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
				if (scrollTarget2 != null){
					scrollTarget2.transform.localPosition = scrollTarget.transform.localPosition;
				}
				
			}, delegate {
				scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
				if (scrollTarget2 != null){
					scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
				}				
			});
			
			yield return new WaitForSeconds(Time.deltaTime);
			
			if (Mathf.Abs(scrollSpeed * 1.01f)  < buttonScrollAmountMax){
				scrollSpeed *= 1.01f;	
			}
			
			
			if (scrollTarget.transform.localPosition.x > 50f){
				endScroll();
				break;
			}
			
			maxXPos = scrollMaxX();			
			if (scrollTarget.transform.localPosition.x < (-50f - maxXPos)){
				endScroll();
				break;
			}
			
		}
		
	}
	
	/// <summary>
	/// Tap scroll over 0.5 s with the same 50-unit overscroll limits; buttonEndScroll runs at 0.55
	/// s, just after the lerp, to snap back if needed.
	/// </summary>
	public void buttonScroll(float amount){
		
		
		Vector3 startPos = scrollTarget.transform.localPosition;
		
		Vector3 endPos = scrollTarget.transform.localPosition;
		endPos.x -= amount;
		
		
		
		
		maxXPos = scrollMaxX();
		
		if (scrollTarget.transform.localPosition.x >= 50f){
			endPos.x = 50f;	
		}
		
		
		
		if (scrollTarget.transform.localPosition.x <= (-50f - maxXPos)){
			endPos.x = -50f - maxXPos;
		}
		

		
		
		BBAnimationHelper.lerpMe(this, 0.5f, delegate(float lerpValue) {
			scrollTarget.transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
			if (scrollTarget2 != null){
				scrollTarget2.transform.localPosition = scrollTarget.transform.localPosition;
			}
			
		}, delegate {
			scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			if (scrollTarget2 != null){
				scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			}
			
		});
		
		Invoke("buttonEndScroll",0.55f);
		
	}
	
	/// <summary>
	/// Snaps back only beyond the 50-unit overscroll; slightly past 0 or -maxXPos the content stays
	/// put.
	/// </summary>
	public void buttonEndScroll(){
		if (scrollTarget.transform.localPosition.x > 50f){
			endScroll();
		}
		
		maxXPos = scrollMaxX();
		
		if (scrollTarget.transform.localPosition.x < (-50f - maxXPos)){
			endScroll();
		}
	}
	
	/// <summary>
	/// No range checks, so the content can rest out of bounds until the next endScroll.
	/// </summary>
	public void autoScroll(float amount){
		
		
		Vector3 startPos = scrollTarget.transform.localPosition;
		
		Vector3 endPos = scrollTarget.transform.localPosition;
		endPos.x -= amount;
		
		Debug.Log("FUUU" + startPos);
		Debug.Log("FUUU" + endPos);
		

		
		
		BBAnimationHelper.lerpMe(this, 0.5f, delegate(float lerpValue) {
			scrollTarget.transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
			if (scrollTarget2 != null){
				scrollTarget2.transform.localPosition = scrollTarget.transform.localPosition;
			}
			
		}, delegate {
			scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			if (scrollTarget2 != null){
				scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			}		
		});
		
	
	}
		
	/// <summary>
	/// The first forwarded drag of a gesture starts the scroll, so maxXPos is current before OnDrag
	/// reads it.
	/// </summary>
	public void proxyDrag(Vector2 delta){
		if (isDown == false){
			startScroll();
		}
		OnDrag(delta);
	}
	
	public void proxyPress(bool isPressed){
		OnPress(isPressed);
	}
	
	/// <summary>
	/// Outside 0 to -maxXPos the content moves at half rate as resistance: at x 10, a delta of 20
	/// gives 20 rather than 30.
	/// </summary>
	public void OnDrag(Vector2 delta){
		didDrag = true;
		
		
		Vector3 currentPosition = scrollTarget.transform.localPosition;	
		currentPosition.x += delta.x;
		
		lastDelta = delta;
		
		
		
		if (currentPosition.x > 0){
			currentPosition.x = scrollTarget.transform.localPosition.x + (delta.x / 2f);
		}
		if (currentPosition.x < -maxXPos){
			currentPosition.x = scrollTarget.transform.localPosition.x + (delta.x / 2f);
		}
		
		scrollTarget.transform.localPosition = currentPosition;
		scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
		if (scrollTarget2 != null){
			scrollTarget2.transform.localPosition = currentPosition;		
			scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void startScroll(){
		
		isDown = true;
		
		StopAllCoroutines();
		doSlide = false;
		
		
		maxXPos = scrollMaxX();
		
	}
	
	/// <summary>
	/// Outside 0 to -maxXPos the content lerps to the nearer bound over 0.15 s; otherwise a last
	/// delta of at least momentumCutoff starts the Update slide.
	/// </summary>
	public void endScroll(){
		
		
		isDown = false;
		
		
		Vector3 startPos = scrollTarget.transform.localPosition;
		
		Vector3 endPos = scrollTarget.transform.localPosition;
		
		bool isSnapScroll = false;
		
		if (endPos.x > 0){
			endPos.x = 0;
			isSnapScroll = true;
			
		}
		if (endPos.x < (-maxXPos)){
			endPos.x = -maxXPos;
			isSnapScroll = true;
		}
		
		doSlide = false;
		
		if (isSnapScroll){
			//snap back scroll
			
			BBAnimationHelper.lerpMe(this, 0.15f, delegate(float lerpValue) {
				scrollTarget.transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
				scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
				if (scrollTarget2 != null){
					scrollTarget2.transform.localPosition = Vector3.Lerp(startPos, endPos, lerpValue);
					scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
				}
				
			});
			
		} else {
			//physics scroll
			if (Mathf.Abs(lastDelta.x)	>= momentumCutoff){	
				doSlide = true;
				
			}
			scrollTarget.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			if (scrollTarget2 != null){
				scrollTarget2.BroadcastMessage("didScroll",SendMessageOptions.DontRequireReceiver);
			}
			
		}
		
	}
	
	/// <summary>
	/// With the gamepad active, an xValue of 1 at speed 4 moves the content 4 units left each
	/// frame, unclamped and without didScroll.
	/// </summary>
	void LateUpdate(){
		if (GamepadController.instance.gamepadIsActive == false){
			return;	
		}
		
		Vector3 startPos = scrollTarget.transform.localPosition;
		Vector3 endPos = startPos;
		endPos.x += GamepadController.instance.xValue * -gamePadScrollSpeed;
		scrollTarget.transform.localPosition = endPos;
		
		if (scrollTarget2 != null){
			scrollTarget2.transform.localPosition = endPos;
		}
		
	}
	
	/// <summary>
	/// Each frame adds lastDelta.x and then eases it toward zero: with slowdown 0.25, a delta of 20
	/// becomes 15 and then 11.25. The slide ends through endScroll once the content passes the
	/// 50-unit overscroll or the speed falls under 1.
	/// </summary>
	public void Update(){	
	
		if (doSlide == false){
			return;	
		}
		
				
		
		
		
		Vector3 currentPosition = scrollTarget.transform.localPosition;	
		currentPosition.x += lastDelta.x;
		scrollTarget.transform.localPosition = currentPosition;
		if (scrollTarget2 != null){
			scrollTarget2.transform.localPosition = currentPosition;
		}
		
		
		lastDelta.x = Mathf.Lerp(lastDelta.x, 0, slowdown);
		
		//limiting 
		if (scrollTarget.transform.localPosition.x > 50f){
			endScroll();
		}
		
		
		if (scrollTarget.transform.localPosition.x < (-50f - maxXPos)){
			endScroll();
		}
		
		if (Mathf.Abs(lastDelta.x) < 1f){
			endScroll();
		}
	}
	
	
	/// <summary>
	/// Largest local x among scrollTarget's direct children; with no children it returns -9999.
	/// </summary>
	public float scrollMaxX(){
		
		float currentMax = -9999f;
		
		foreach (Transform child in scrollTarget.transform){
			if (child.localPosition.x > currentMax){
				
				currentMax = child.localPosition.x;
			}
		}
		return currentMax;
	}
}
