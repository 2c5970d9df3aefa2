/*
 * Shows combat status lines as drifting text meshes reused from a pool. updateStatusWithKey looks
 * the text up in config and uses "no config: " plus the key when the lookup returns null.
 * updateStatus takes a pooled mesh, or creates one if none is free, fills in the combatant names
 * and starts the drift. The drift's end callback hides the mesh and returns it to the pool, so
 * several lines can be on screen at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBCombatStatusController : MonoBehaviour {
	public GameObject statusMeshPrefab;
	public GameObject statusParent;
	
	public BBCombatant player;
	public BBCombatant enemy;
	
	public float maxWidth = 450f;
	
	private List<BBTextMesh> statusPool = new List<BBTextMesh>();
	
	public void updateStatusWithKey (string key) {
		string message = BBConfigManager.instance.stringForKey(key);
		if (message == null) {
			message = "no config: "+key;
		}
		updateStatus(message);
	}
	
	public void updateStatus (string newStatus) {
		BBTextMesh statusMesh = null;
		// An empty pool means every mesh is still drifting, so a new child is created and scaled
		// like the prefab.
		if (statusPool.Count == 0) {
			GameObject newObject = NGUITools.AddChild(statusParent, statusMeshPrefab);
			newObject.transform.localPosition = Vector3.zero;
			newObject.transform.localScale = statusMeshPrefab.transform.localScale;
			
			statusMesh = newObject.GetComponent<BBTextMesh>();
		} else {
			statusMesh = statusPool[0];
			statusPool.Remove(statusMesh);
		}
		
		statusMesh.gameObject.SetActive(true);
		statusMesh.gameObject.transform.localPosition = Vector3.zero;
		statusMesh.setContent(completedContent(newStatus));
		setupDrift(statusMesh.gameObject);
	}
	
	public void setupDrift (GameObject driftObject) {
		BBTextDrifter driftCrusher = driftObject.GetComponent<BBTextDrifter>();
		
		// Without a drifter, the mesh is never returned to the pool and stays visible.
		if (driftCrusher == null) {
			return;
		}
		driftCrusher.driftDidEndAction = (GameObject theObject) => {
			BBTextMesh theMeshObject = theObject.GetComponent<BBTextMesh>();
			if (theMeshObject != null) {
				returnStatusToPool(theMeshObject);
			}
		};
		driftCrusher.drift();
	}
	
	public void returnStatusToPool (BBTextMesh meshObject) {
		meshObject.gameObject.SetActive(false);
		statusPool.Add(meshObject);
	}
	
	public string completedContent (string content) {
		// The <player_name> and <enemy_name> placeholders are replaced with the combatants'
		// current names.
		string completedContent = content.Replace("<player_name>", player.combatantName);
		completedContent = completedContent.Replace("<player_name>", player.combatantName);
		completedContent = completedContent.Replace("<enemy_name>", enemy.combatantName);
		
		return completedContent;
	}
}
