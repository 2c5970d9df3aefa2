/*
 * Sets imageTarget's texture to the combat foreground image that the controller returns for a
 * prefix.
 */
using UnityEngine;

public class CombatImageForeground : MonoBehaviour
{
	public Renderer imageTarget;
	
	void updateCombatImage(string prefix)
	{
		imageTarget.material.mainTexture = 	BBCombatImageController.instance.foregroundImageWithPrefix(prefix);
	}
}
