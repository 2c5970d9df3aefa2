/*
 * Binds a UICheckbox to an integer PlayerPrefs entry. After late load the box is checked when the
 * stored value is 1; later changes write 1 or 0, save, and post the configured notification.
 */
using UnityEngine;

public class BBUICheckboxToggle : MonoBehaviour 
{
	public string preferenceKey;
	public string notification;
	public bool didStart;
	
	public void Start()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBLateLoadHasCompleted");
	}
	
	public void BBLateLoadHasCompleted()
	{
		UICheckbox checkbox = gameObject.GetComponent<UICheckbox>();
		if(preferenceKey == null)
		{
			Debug.Log("NO PREFERENCE KEY SET!! " + gameObject.name);
			return;
		}
		if(PlayerPrefs.GetInt(preferenceKey,0) == 1)
		{
			checkbox.isChecked = true;
		}
		else
		{
			checkbox.isChecked = false;
		}
		didStart = true;
	}
	
	void OnActivate()
	{
		// Setting isChecked during late load happens before didStart is set, so any OnActivate it
		// triggers returns here without writing. A null key leaves didStart false permanently.
		if(!didStart)
		{
			return;
		}
		UICheckbox checkbox = gameObject.GetComponent<UICheckbox>();
		if(checkbox.isChecked)
		{
			PlayerPrefs.SetInt(preferenceKey,1);
		}
		else
		{
			PlayerPrefs.SetInt(preferenceKey,0);
		}
		PlayerPrefs.Save();
		BBNotificationServer.instance.postNotification(notification);
	}
}
