/*
 * Keeps a menu button hidden on desktop and Steam builds. Otherwise it shows or hides the button
 * by the show menu button config flag, and checks again on section changes and config updates.
 */
using UnityEngine;

public class BBSoundButtonToggle : MonoBehaviour
{
	public GameObject target;

	// Use this for initialization
	void Start ()
	{
		this.target.SetActive( true );
		BBNotificationServer.instance.addObserver( this.gameObject, "BBSectionDidChange" );
		BBNotificationServer.instance.addObserver( this.gameObject, "BBConfigDidUpdate" );
		BBSectionDidChange();
	}

	public void BBSectionDidChange()
	{
		this.checkState();
	}

	public void BBConfigDidUpdate()
	{
		this.checkState();
	}

	public void checkState()
	{

		//also, enable/disable this for good measure on desktop
		if( BBConfigManager.instance.intForKey( "platformdesktop" ) > 0 )
		{
			this.target.SetActive( false );
			return;
		}
		
		//cut these out of all steam versions
		if( BBConfigManager.instance.intForKey( "platformsteam" ) > 0 )
		{
			this.target.SetActive( false );
			return;
		}
		
		// Before a character exists, the target keeps its current state, which Start set to
		// visible.
		if( BBGameController.instance.character == null )
		{
			return;
		}
		
		if( BBConfigManager.instance.boolForKey( "show menu button" ) == false )
		{
			this.target.SetActive( false );
		}
		else
		{
			this.target.SetActive( true );
		}
	}
}
