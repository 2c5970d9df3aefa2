/*
 * Chooses combat textures by name prefix from an array assigned in the inspector. The three
 * lookups differ only in the suffix they add: "_background", "_graphic" or "_text". Each one maps
 * prefixes starting with "melee_miss" to "combat_miss", collects textures whose lowercase name
 * starts with the lowercase prefix plus suffix, and returns a random match, or defaultHit when
 * there is none. The static instance property finds the scene object lazily.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBCombatImageController : MonoBehaviour
{
    public Texture[] combatHitImages;
    public Texture defaultHit;
    public Texture defaultMiss;

    public static BBCombatImageController instance
    {
        get
        {
            // The lookup is cached once found; while no object exists, every access searches
            // again, logs and returns null.
            if (sharedInstance == null)
            {
                sharedInstance = FindObjectOfType(typeof(BBCombatImageController)) as BBCombatImageController;
                if (sharedInstance == null)
                {
                    Debug.Log("Could not locate a BBCombatImageController object. You have to have exactly one BBCombatImageController in the scene.");
                    return null;
                }
            }
            return sharedInstance;
        }
    }

    public Texture backgroundImageWithPrefix(string prefix)
    {
        // This check is case-sensitive and runs before lowercasing, so "Melee_miss" is not mapped.
        // The whole prefix is replaced, so "melee_miss_2" searches for "combat_miss_background".
        if (prefix.StartsWith("melee_miss"))
        {
            prefix = "combat_miss";
        }
        string namePrefix = prefix.ToLower() + "_background";
        List<Texture> matchingImages = new List<Texture>();
        for (int i = 0; i < this.combatHitImages.Length; i++)
        {
            if (this.combatHitImages[i].name.ToLower().StartsWith(namePrefix))
            {
                matchingImages.Add(this.combatHitImages[i]);
            }
        }
        if (matchingImages.Count == 0)
        {
            // Misses with no matching texture also fall back to defaultHit.
            return this.defaultHit;
        }
        // The integer form of Random.Range excludes its maximum, so any index from 0 to Count-1
        // can be chosen.
        return matchingImages[Random.Range(0, matchingImages.Count)];
    }

    public Texture midgroundImageWithPrefix(string prefix)
    {
        if (prefix.StartsWith("melee_miss"))
        {
            prefix = "combat_miss";
        }
        string namePrefix = prefix.ToLower() + "_graphic";
        List<Texture> matchingImages = new List<Texture>();
        for (int i = 0; i < this.combatHitImages.Length; i++)
        {
            if (this.combatHitImages[i].name.ToLower().StartsWith(namePrefix))
            {
                matchingImages.Add(this.combatHitImages[i]);
            }
        }
        if (matchingImages.Count == 0)
        {
            return this.defaultHit;
        }
        return matchingImages[Random.Range(0, matchingImages.Count)];
    }

    public Texture foregroundImageWithPrefix(string prefix)
    {
        if (prefix.StartsWith("melee_miss"))
        {
            prefix = "combat_miss";
        }
        string namePrefix = prefix.ToLower() + "_text";
        List<Texture> matchingImages = new List<Texture>();
        for (int i = 0; i < this.combatHitImages.Length; i++)
        {
            if (this.combatHitImages[i].name.ToLower().StartsWith(namePrefix))
            {
                matchingImages.Add(this.combatHitImages[i]);
            }
        }
        if (matchingImages.Count == 0)
        {
            return this.defaultHit;
        }
        return matchingImages[Random.Range(0, matchingImages.Count)];
    }

    private static BBCombatImageController sharedInstance = null;
}
