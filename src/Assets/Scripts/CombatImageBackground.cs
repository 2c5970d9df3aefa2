/*
 * Sets imageTarget's texture to the combat background image that the controller returns for a
 * prefix.
 */
using UnityEngine;

public class CombatImageBackground : MonoBehaviour
{
	
	public Renderer imageTarget;
	
	void updateCombatImage(string prefix)
	{
		imageTarget.material.mainTexture = 	BBCombatImageController.instance.backgroundImageWithPrefix(prefix);

	}
}
