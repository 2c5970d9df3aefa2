using UnityEngine;

public class BBTestModeInit : MonoBehaviour
{
	public bool testModeActive = false;

	// Use this for initialization
	void Start ()
	{
		// Written on every Start, so it overwrites whatever value was stored before.
		if( this.testModeActive == true )
		{
			PlayerPrefs.SetInt("BBTestMode",1);
		}
		else
		{
			PlayerPrefs.SetInt("BBTestMode",0);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
