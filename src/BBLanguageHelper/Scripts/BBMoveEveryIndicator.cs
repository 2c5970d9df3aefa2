/*
 * Keeps the target active only while the master layout's IsBeforeMoveOutEverything returns true,
 * checking at start and half a second after each completed layout block.
 */
using UnityEngine;

public class BBMoveEveryIndicator : MonoBehaviour
{

	public GameObject target;
	
	
	// Use this for initialization
	void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject,"BBLayoutDidCompleteCurrentBlock");
		
		checkState();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void BBLayoutDidCompleteCurrentBlock()
	{
		Invoke("checkState",0.5f);
	}
	
	
	public void checkState()
	{

		if(BBMasterLayout.instance.IsBeforeMoveOutEverything())
		{
			
			target.SetActive(true);
			
		}
		else
		{
			
			target.SetActive(false);
			
		}
	}
}
