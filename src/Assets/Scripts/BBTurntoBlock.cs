/*
 * Turns a text block into a story link. A "turnto" or "tt" action fills the label and stores the
 * action chunk; the chunk's optional "expression", evaluated by BBFilter, decides whether the link
 * is active. A click goes through only when moveInDidFinish has set canBeClicked, the drag since
 * the press is at most 20, the link is active and it hasn't fired yet. It then records a
 * "choicemade" item, posts BBTurntoWasPressed, loads the section at value.sectionID and picks up
 * any item the chunk names. Each BBCharacterStateDidChange notification recomputes isActiveLink.
 */
using UnityEngine;

public class BBTurntoBlock : BBTextBlock
{
	protected bool isActiveLink;

	public BBHashTable actionChunk;
	
	public GameObject gamepadSprite;
	public GameObject linkIcon;

	public bool wasClicked;
	public bool canBeClicked;
	public bool allowJumpback;
	
	bool showEmbellishment;
	
	Color offColor = Color.gray;
	
	protected Vector3 totalDrag = Vector3.zero;
	
	public override void getConfigs()
	{		
		base.getConfigs();
		
		offColor = BBConfigManager.instance.colorForKey( configKeyForPreset("image off color"));
	}
	
	public override void updateSprite()
	{
		base.updateSprite();
		
		Vector3 imageScale = 	backgroundSpriteScale();
		

		BoxCollider collider = GetComponent<BoxCollider>();
		
		// Without a collider there is no hit area to resize, and the gamepad sprite and link icon
		// also keep their old positions.
		if (collider == null)
			return;
		
		collider.size = imageScale;
		
		Vector3 offset = 	Vector3.zero;
		
		offset.x = 	sprite.transform.localPosition.x;
		
		// Moving the centre down by half the height makes the collider hang below the sprite's y:
		// with height 80 and sprite y 0, the centre is -40 and the box spans 0 to -80.
		offset.y = 	sprite.transform.localPosition.y - imageScale.y/2;
		
		collider.center = 	offset;
		
		
		Vector3 gamepadOffset = 	gamepadSprite.transform.localPosition;
		
		gamepadOffset.x = 	-imageScale.x/2 ;
		gamepadOffset.y = 	-imageScale.y/2 ;
		
		gamepadSprite.transform.localPosition = 	gamepadOffset;
		
		// The highlight is hidden after every resize; only setGamepadSelected shows it again.
		gamepadSprite.gameObject.SetActive(false);
		
		if (linkIcon != null)
			linkIcon.transform.localPosition = 	gamepadOffset;
	}
	
	public override void updateEmbellishment()
	{
		// The embellishment is hidden first, so it only shows once a "leftSprite" action has set
		// showEmbellishment.
		if (embellishment != null)
		{
			embellishment.gameObject.SetActive(false);
		}
		
		
		if (embellishment != null && showEmbellishment)
		{
			embellishment.gameObject.SetActive(true);
			
			Vector3 imageScale = 	backgroundSpriteScale();
			
			Vector3 offset = 	gamepadSprite.transform.localPosition;
			
			offset.x = 	imageScale.x/2;
			// The embellishment goes half a width to the right and a full height down from the
			// local origin.
			offset.y = 	- imageScale.y;
			
			UISprite uiSprite = 	embellishment.GetComponent<UISprite>();
			uiSprite.MakePixelPerfect();
			
			
			embellishment.gameObject.transform.localPosition = 	offset;
		}
	}
	
	public void  moveInDidFinish()
	{
		// canBeClicked turns true only here and is never reset in this class, so clicks before the
		// move-in finishes are ignored.
		BBMasterLayout.registerButton(this.gameObject);
		canBeClicked = 	true;
		
		if (collider != null)
			collider.enabled = true;
	}
	
	public void  moveOutDidBegin()
	{
		BBMasterLayout.deregisterButton(this.gameObject);
		
		if (collider != null)
			collider.enabled = false;
	}
	
	public void  setGamepadSelected( bool isSelected  )
	{
		if (!GamepadController.instance.gamepadIsActive)
			return;
		
		if (isSelected)
		{
			BBSoundFX.instance.PlayClickSound();
			gamepadSprite.gameObject.SetActive(true);
			
			SendMessageUpwards("buttonWasSelectedByGamepad", gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			gamepadSprite.gameObject.SetActive(false);
		}
	}
	
	public void  gamepadDidPress()
	{
		// A gamepad press goes through OnClick, so it passes the same drag, active and once-only
		// checks as a touch.
		SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public override bool performActionOnPrefabWithChunk( string action, BBHashTable chunk  )
	{
		if (action == "turnto"|| action=="tt")
		{
			// The label and word count are updated before updateSprite, so the collider is sized
			// to the new text.
			rawContent.handleTag(action, chunk);
			label.setContent( rawContent.stringValue());
			rawContent.recordWordCount();
			updateSprite();
		
			actionChunk = 	chunk;
			
			BBNotificationServer.instance.addObserver(gameObject, "BBCharacterStateDidChange");
			updateLinkState();
			
			return true;
		}
		
		// This branch and the next two don't return, so the action is also passed to the base
		// class, whose result is returned.
		if (action == "leftSprite" && embellishment != null)
		{
			UISprite embSprite = 	embellishment.GetComponent<UISprite>();
			
			embSprite.spriteName = chunk["value"] as string;
			
			showEmbellishment = true;
			
			updateSprite();

		}
		
		if (action == "allowJumpback")
		{
			allowJumpback = 	true;
		}
		
		if (action == "restoreMoodOnTurn")
		{
			BBMasterLayout.instance.restoreMood();
		}
		
		if (base.performActionOnPrefabWithChunk( action,  chunk))
				return true;
					
		return false;
	}
	
	public void  BBCharacterStateDidChange()
	{
		updateLinkState();
	}
	
	public bool  turntoIsActive( BBHashTable tagValue  )
	{

		// A missing or empty expression always counts as active; otherwise only a result above 0
		// does, so 0 or -1 makes the link inactive.
		if (tagValue["expression"] == null)
		{

				return true;
		}
		
		if( (tagValue["expression"] as string) == string.Empty)
		{

				return true;
		}
		
		string expressionStr = 	tagValue["expression"] as string;
		
		int result = 	BBFilter.evaluateString(expressionStr );
		
		if (result > 0)
		{
			
			return true;
		}
		
		return false;
	}

	public void  updateLinkState()
	{

		if (actionChunk == null)
		{
				return;
		}
		
		if (turntoIsActive(actionChunk))
		{
				isActiveLink = true;
		}else
		{
				isActiveLink = false;
		}
	
		if (sprite == null){
				return;
		}
		

	}

	public virtual void  OnPress( bool isPressed  )
	{
		// The drag total is reset on each press, so only the current gesture counts.
		if (isPressed)
			totalDrag.y = 0;
	}

	public virtual void  OnDrag( Vector2 dragAmount  )
	{
		// Absolute values make movement in both directions add up: drags of +12 and -10 give 22,
		// which is over the cutoff of 20.
		totalDrag.y += Mathf.Abs(dragAmount.y);
	}
	
	public bool dragDidExceedCutoff()
	{

		if (totalDrag.y > 20)
		{
			return true;

		}
	
		return false;
	}

	public virtual void  OnClick()
	{
		if (!canBeClicked)
			return;
	
		
		if (dragDidExceedCutoff())
		{
			// A click that ends a scroll-like drag is ignored, and the total is reset for the next
			// gesture.
			totalDrag.y = 0;
			return;
		}
		
		
		if (!turntoIsActive(actionChunk))
		{
			Debug.Log("shakey shake");
			return;
		}

		// wasClicked is never cleared here, so each block fires its link at most once.
		if (wasClicked)
			return;
	


		if (allowJumpback)
		{
			BBMasterLayout.instance.rememberSectionForJumpback();
		}
		

		BBContentBlockMover mover = 	GetComponent<BBContentBlockMover>();
		
		if( mover != null)
			mover.moveOutTransitionType = BBTransitionType.fromRight;
		
		wasClicked = true;
		
		// The target section is read from the nested path value.sectionID of the stored chunk.
		int sectionID = 	BBSystemHelper.intFromHashObject(actionChunk.valueForKeyPath("value.sectionID"));
		
		performTurnto(sectionID);
		
		// Items named in the chunk value are picked up after the new section has been asked to
		// load.
		pickupLinkObject(actionChunk["value"] as BBHashTable);
	}
	
	public void  performTurnto( int sectionID  )
	{
		BBGameController.instance.character.pickupItem("choicemade", 1);
		
		BBNotificationServer.instance.postNotification("BBTurntoWasPressed");
		
		BBMasterLayout.instance.loadSection(sectionID);
	}
	
	public void  pickupLinkObject( BBHashTable tagValue  )
	{
		
		if (tagValue == null){
				return;
		}
	
		string gameID = 	tagValue["gameID"] as string;
		
		int quantity = 	1;
		
		if (tagValue.ContainsKey("qty"))
			quantity = BBSystemHelper.intFromHashObject(tagValue["qty"]);
		
		if (gameID != null)
		{
			BBGameController.instance.character.pickupItem(gameID, quantity);
		
		}
		
	}

	public void  finalizeAction()
	{
		updateLinkState();
		// Parents get the stored chunk after the link state is refreshed.
		SendMessageUpwards("actionDidComplete", actionChunk, SendMessageOptions.DontRequireReceiver);
	}
}
