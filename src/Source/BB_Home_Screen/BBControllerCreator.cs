/*
 * On Awake, removes itself if a config manager already exists; otherwise it seeds the language
 * preference once and instantiates the scene-control prefab.
 */
using UnityEngine;

public class BBControllerCreator : MonoBehaviour {

	public GameObject sceneControlPrefab;
	public string defaultLanguage = "en";

	// Use this for initialization
	void Awake () 
	{
		if(BBConfigManager.instance != null)
		{
			Destroy(this.gameObject);
			return;
		}

		// assign language
		if(!PlayerPrefs.HasKey("au.com.privivel.language"))
		{
			Debug.Log("setting language default " + Application.systemLanguage);
			PlayerPrefs.SetString("au.com.privivel.language", "en");
			// Only French overrides the English default; every other system language keeps "en".
			if(Application.systemLanguage == SystemLanguage.French)
			{
				PlayerPrefs.SetString("au.com.privivel.language", "fr");
			}
		}

		GameObject sceneControl = GameObject.Instantiate(sceneControlPrefab) as GameObject;
		sceneControl.name = "_SCENE_CONTROL";
	}

}
