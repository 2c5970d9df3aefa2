/*
 * Spawns the named particle effect at effectCenter on click, or delay seconds after a
 * moveInDidFinish message arrives.
 */
using UnityEngine;

public class BBEffectPlayer: MonoBehaviour
{
	public Transform effectCenter;
	public string effectName = "default";
	public float delay = 0.5f;
	
	public void setEffectName (string theName)
	{
		this.effectName = theName;
	}
	
	public void OnClick ()
	{
		BBParticleController.spawnEffect (effectName, effectCenter);
	}
	
	private void moveInDidFinish ()
	{
		Invoke ("OnClick", delay);
	}
}
