/*
 * Shows a blocking loading panel, with popup cameras on, during startup. It hides the panel when
 * the cloud download completes or BBHideLoadingPanel is posted, and each StartupDidBeginNewStep
 * advances the progress bar one step. bootstrap must run first, because it shows the panel and
 * registers this object for the notifications, which are delivered to the methods of the same
 * names.
 */
using UnityEngine;

public class BBLoadingPanel : MonoBehaviour
{
	public GameObject panelContainer = null;
	public GameObject blackout = null;
	public BBTextMeshLocalizer loadingLabel = null;
	public bool doProgress = false;
	public BBProgressBar progressQuad = null;
	
	public void bootstrap()
	{

		
		this.blackout.SetActive( true );
		this.panelContainer.SetActive( true );
		BBPopupPanel.enablePopupCameras( true );
		
		if( this.loadingLabel != null )
		{
			this.loadingLabel.updateDisplay();
		}

		this.progressQuad.setProgress();
		BBNotificationServer.instance.addObserver( this.gameObject , "BBCloudDownloadDidBegin" );
		BBNotificationServer.instance.addObserver( this.gameObject , "BBCloudDownloadDidComplete" );
		BBNotificationServer.instance.addObserver( this.gameObject , "BBShowLoadingPanel" );
		BBNotificationServer.instance.addObserver( this.gameObject , "BBHideLoadingPanel" );
		BBNotificationServer.instance.addObserver( this.gameObject , "BBHideLoadingPanel" );
		BBNotificationServer.instance.addObserver( this.gameObject , "StartupDidBeginNewStep" );
	}
	
	public void StartupDidBeginNewStep()
	{
		this.progressQuad.progressToNextStep();
	}
	
	public void BBShowLoadingPanel()
	{
		Debug.Log( "BBShowLoadingPanel" );
		BBPopupPanel.enablePopupCameras( true );
		this.blackout.SetActive( true );
		this.panelContainer.SetActive( true );
	}
	
	public void BBHideLoadingPanel()
	{
		this.blackout.SetActive( false );
		this.panelContainer.SetActive( false );
		BBPopupPanel.enablePopupCameras( false );
	}
	
	public void BBCloudDownloadDidBegin()
	{

	}
	
	/// <summary>
	/// Hides the panel in the same way as BBHideLoadingPanel, so it closes once startup downloads
	/// are done or skipped.
	/// </summary>
	public void BBCloudDownloadDidComplete()
	{
		this.blackout.SetActive( false );
		this.panelContainer.SetActive( false );
		BBPopupPanel.enablePopupCameras( false );
	}
}
