/*
 * Sets imageTarget's texture to the combat midground image that the controller returns for a
 * prefix.
 */
using UnityEngine;

public class CombatImageMidground : MonoBehaviour
{
	public Renderer imageTarget;
	
	void updateCombatImage(string prefix)
	{
		imageTarget.material.mainTexture = 	BBCombatImageController.instance.midgroundImageWithPrefix(prefix);
	}
}
