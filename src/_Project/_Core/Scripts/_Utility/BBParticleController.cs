/*
 * Scene-wide lookup, cached once found, that holds particle prefabs. The static spawnEffect clones
 * the first prefab whose name starts with a prefix, ignoring case, under a parent and starts its
 * ParticleSystem. prefabWithName finds a prefab by exact name and falls back to defaultEffect.
 */
using System;
using UnityEngine;

public class BBParticleController : MonoBehaviour
{
	public GameObject[] particleSystems;
    public GameObject defaultEffect;

    // singleton pattern instance
    private static BBParticleController sharedInstance = null;
    
    public static BBParticleController instance {
        get 
        {
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBParticleController)) as BBParticleController;
                
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBMasterLayout object. You have to have exactly one BBMasterLayout in the scene.");
                    return null;
                }
            }
   
            return sharedInstance;
        }
    }
    #region CALLABLE FUNCTIONS

        /// <summary>
        /// Goes through instance, so a controller must be in the scene.
        /// </summary>
        public static void spawnEffect(string effectPrefix, Transform parent)
        {
            instance.spawnSystemWithPrefixInParent(effectPrefix, parent);
        }
        
        /// <summary>
        /// Matches whole names ignoring case; unlike systemWithPrefix, it returns defaultEffect
        /// rather than null when nothing matches.
        /// </summary>
        public GameObject prefabWithName(string effectName)
        {
            string wantedName = effectName.ToLower();
            
            for (int i = 0; i < particleSystems.Length; i++)
            {
                if (particleSystems[i].name.ToLower() == wantedName) {
                    return particleSystems[i];
                }
            }
            return defaultEffect;
        }
    
    /// <summary>
    /// The first prefix match in array order wins, so with "fireball" listed before "firework", the
    /// prefix "fire" returns "fireball".
    /// </summary>
    public GameObject systemWithPrefix(string prefix)
    {
        string wantedPrefix = prefix.ToLower();
        
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].name.ToLower().StartsWith(wantedPrefix)) {
                return particleSystems[i];
            }
        }
        return null;
    }

    /// <summary>
    /// An unmatched prefix spawns nothing. The clone is placed at the prefab's localPosition inside
    /// the new parent, and Play(true) also starts any child particle systems.
    /// </summary>
    public void spawnSystemWithPrefixInParent(string prefix, Transform parent)
    {
        GameObject particleSystem = systemWithPrefix(prefix);

        if (particleSystem == null) {
            return;
        }

        GameObject clone = Instantiate(particleSystem) as GameObject;
        clone.transform.parent = parent;
        clone.transform.localPosition = particleSystem.transform.localPosition;
        clone.SetActive(true);
        ParticleSystem emitter = clone.GetComponent<ParticleSystem>();
        if (emitter != null) {
            emitter.Play(true);
        }
    }
    #endregion
}
