/*
 * When the panel moves in, instantiates the prefab under prefabParent with the prefab's local
 * scale; when the panel moves out, destroys that instance.
 */
using UnityEngine;

public class BBPanelPrefabulator : MonoBehaviour
{

	public GameObject prefab;
	public GameObject prefabParent;
	private GameObject instance;
	
	public void panelDidMoveOut()
	{
		if(instance != null)
		{
			Destroy(instance);
		}
	}
	
	public void panelWillMoveIn()
	{
	
		instance = NGUITools.AddChild(prefabParent,prefab);
		instance.transform.localScale = prefab.transform.localScale;
	}
	
	
}
