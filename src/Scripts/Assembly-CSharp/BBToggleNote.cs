/*
 * Fades a note, made of a text mesh and a gamepad sprite, in when BBShowMenuNote is posted and out
 * again after a configured delay. BBSectionWillChange stops any running fade and hides the note at
 * once.
 */
using UnityEngine;

public class BBToggleNote : MonoBehaviour
{
	public TextMesh theMesh = null;
	public UISprite gamepadSprite = null;
	public bool showOnDesktop = true;

	public void Start()
	{
		BBNotificationServer.instance.addObserver( this.gameObject, "BBShowMenuNote" );
		BBNotificationServer.instance.addObserver( this.gameObject, "BBSectionWillChange" );
		//start fully transparent
		this.setAlpha( 0.0f );
	}

	public void BBSectionWillChange()
	{
		this.StopAllCoroutines();
		this.setAlpha( 0.0f );
	}

	/// <summary>
	/// On desktop the note shows only when showOnDesktop is set; on every other platform it always
	/// shows.
	/// </summary>
	public void BBShowMenuNote()
	{
		//this is for desktop
		bool isDesktop = false;
		if( BBConfigManager.instance.intForKey( "platformdesktop" ) > 0 )
		{
			isDesktop = true;
		}

		if( isDesktop == true )
		{
			if( this.showOnDesktop == true )
			{
				this.firstTimeActive();
			}
		}
		else
		{
			this.firstTimeActive();
		}
	}

	public void setAlpha( float alpha )
	{
		Color newColor = this.theMesh.color;
		newColor.a = alpha;
		this.theMesh.color = newColor;

		Color imageColor = this.gamepadSprite.color;
		imageColor.a = alpha;
		this.gamepadSprite.color = imageColor;
	}

	/// <summary>
	/// Fades both parts from 0 to full alpha over 0.5 s, then schedules fadeOut after the menu note
	/// fade out time config value.
	/// </summary>
	private void firstTimeActive()
	{
		{
			this.gamepadSprite.SendMessage( "updateDisplay" , SendMessageOptions.DontRequireReceiver );
			
			Color modColor = this.theMesh.color;
			modColor.a = 0.0f;
			float fadeOutTime = BBConfigManager.instance.floatForKey( "menu note fade out time" );
			
			Color imageColor = this.gamepadSprite.color;
			imageColor.a = 0.0f;
			
			BBAnimationHelper.lerpMe( this, 0.5f
			, delegate(float lerpValue){
				modColor.a = lerpValue;
				this.theMesh.color = modColor;
				
				imageColor.a = lerpValue;
				this.gamepadSprite.color = imageColor;
			}
			,delegate { 
				this.Invoke( "fadeOut" , fadeOutTime);
			});
		}
	}
	
	private void fadeOut()
	{
		Color modColor = this.theMesh.color;
		// An alpha below 0.05 means the note is already hidden, so it is forced fully transparent
		// instead of being faded again.
		if( this.theMesh.color.a < 0.05f )
		{
			this.StopAllCoroutines();
			this.setAlpha( 0.0f );
			return;//already faded out
		}
		
		modColor.a = 1.0f;
		
		Color imageColor = this.gamepadSprite.color;
		imageColor.a = 1.0f;

		// Starts from full alpha whatever the current value is, and fades both parts to 0 over 0.5
		// s.
		BBAnimationHelper.lerpMe( this, 0.5f
		, delegate(float lerpValue){
			modColor.a = 1.0f - lerpValue;
			this.theMesh.color = modColor;
			
			imageColor.a = 1.0f - lerpValue;
			this.gamepadSprite.color = imageColor;
		}
		,delegate { 
		});
	}

}
