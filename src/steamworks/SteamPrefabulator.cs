/*
 * bootstrap instantiates the Steam prefab when the steamworksIsAvailable config value is true,
 * otherwise the non-Steam prefab, and makes the new object a sibling of this one.
 */
using UnityEngine;

public class SteamPrefabulator : MonoBehaviour {
	public GameObject steamPrefab;
	public GameObject nosteamPrefab;

	public void bootstrap() {
		GameObject theObject = nosteamPrefab;
		
		
		if(BBConfigManager.instance.boolForKey("steamworksIsAvailable") == true) {
			theObject = steamPrefab;
		}


		GameObject go = Object.Instantiate(theObject) as GameObject;
		go.transform.parent = this.transform.parent;
	}
}
