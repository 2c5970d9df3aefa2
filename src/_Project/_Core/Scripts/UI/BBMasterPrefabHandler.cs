/*
 * Scene-wide lookup, cached once found, that clones prefabs from an inspector list by name under a
 * parent, which is defaultPrefabParent unless another is given.
 */
using System;
using UnityEngine;

public class BBMasterPrefabHandler : MonoBehaviour
{
    public GameObject[] prefabs;
    public GameObject defaultPrefabParent;
    public Texture[] backgrounds;
    private static BBMasterPrefabHandler sharedInstance;
	
    public static BBMasterPrefabHandler instance {
        get 
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBMasterPrefabHandler)) as BBMasterPrefabHandler;
                
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBMasterPrefabHandler object. You have to have exactly one BBMasterPrefabHandler in the scene.");
                    return null;
                }
            }
   
            return sharedInstance;
        }
    }
	
    public GameObject makePrefabWithName(string name)
    {
		return makePrefabWithName(name, defaultPrefabParent);
    }

    /// <summary>
    /// Returns null for a null parent or an unknown name. NGUITools.AddChild creates the clone
    /// under the parent; the clone is then activated even if the prefab was inactive, and it gets
    /// the prefab's own local scale.
    /// </summary>
    public GameObject makePrefabWithName(string name, GameObject parent)
    {
		ConsoleText.Log("makePrefabWithName: " + name);
        if (parent == null) {
            return null;
        }

        GameObject prefab = prefabWithName(name);
		if (prefab == null)
		{
			Debug.Log("CANNOT FIND PREFAB: " + name);
			return null;
		}
		
		GameObject child = NGUITools.AddChild(parent, prefab);
		child.SetActive(true);
        child.transform.localScale = prefab.transform.localScale;
		
		return child;
	}

	/// <summary>
	/// Compares whole names ignoring case; the first match in array order wins, and null means not
	/// found.
	/// </summary>
	public GameObject prefabWithName(string name)
    {
		string wantedName = name.ToLower();
		for (int i = 0; i < prefabs.Length; i++)
		{
			if (prefabs[i].name.ToLower() == wantedName) {
				return prefabs[i];
            }
        }
        return null;
    }

}
