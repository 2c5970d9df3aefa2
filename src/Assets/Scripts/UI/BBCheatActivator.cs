/*
 * Destroys its own game object at Awake unless cheats are enabled in the config.
 */
using UnityEngine;

public class BBCheatActivator : MonoBehaviour {

	void Awake () {
		if(!BBConfigManager.instance.cheatsOn)
		{
			Destroy(gameObject);
		}
	}
}
