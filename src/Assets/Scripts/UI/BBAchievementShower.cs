/*
 * On click, stops this object's coroutines and tells its ancestors that the achievement was
 * dismissed.
 */
using UnityEngine;

public class BBAchievementShower : MonoBehaviour
{

	void OnClick()
	{
		StopAllCoroutines();
		
		SendMessageUpwards("achievementWasDismissed", SendMessageOptions.DontRequireReceiver);

	}

}
