/*
 * After a show-input-timer notification, counts down a configured time and slides the panel in
 * once the countdown passes zero. Any input or section change slides the panel out and stops the
 * timer.
 */
using UnityEngine;

public class BBInputTimer : MonoBehaviour
{
	public BBPanelMover thePanel;
	public bool inputTimerActive;


	public float countdown = 5f;
	// Use this for initialization
	void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBShowInputTimer");
		BBNotificationServer.instance.addObserver(gameObject,"BBInputDidHappen");
		BBNotificationServer.instance.addObserver(gameObject,"BBSectionWillChange");
	}

	private void BBSectionWillChange()
	{
		if(thePanel.panelIsShowing)
		{
			thePanel.movePanelOut();
		}
		
		inputTimerActive = false;

	}

	private void BBShowInputTimer()
	{
		countdown = BBConfigManager.instance.floatForKey("input timer countdown");
		
		// A set "continuepanelcountdown" overrides the general input timer countdown.
		if(BBConfigManager.instance.objectForKey("continuepanelcountdown") != null)
		{
			countdown = BBConfigManager.instance.floatForKey("continuepanelcountdown");
		}
		
		inputTimerActive = true;
	}
	
	private void BBInputDidHappen()
	{

		if(thePanel.panelIsShowing)
		{
			thePanel.movePanelOut();
		}
		
		inputTimerActive = false;
	}


	
	// Update is called once per frame
	public void Update ()
	{
		if(inputTimerActive == false)
		{
			return;
		}
	
		// A countdown of 5 at 60 frames per second goes negative after about 300 frames; the
		// panelIsShowing check stops movePanelIn from being called again while the panel shows.
		if(countdown < 0 && thePanel.panelIsShowing == false)
		{
			thePanel.movePanelIn();
		}

		countdown -= Time.deltaTime;

	}
}
