/*
 * Pools BBLayoutWord objects made from wordPrefab, kept inactive under this object. The static
 * instance finds the scene's BBWordPool on first access and preloads preloadBufferSize words, or
 * returns null if there is none. nextAvailableWord removes the front word, adding ten more first
 * when the pool is empty. Returned words are deactivated, reparented here and appended to the end.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBWordPool : MonoBehaviour {
	public GameObject wordPrefab;
	public int preloadBufferSize = 100;
	private List<BBLayoutWord> pool = new List<BBLayoutWord>();
	
	public float minimumSpace = 3.0f;
	
	
	private static BBWordPool sharedInstance = null;
	public static BBWordPool instance {
		
		get {
			if (sharedInstance==null) {
				// locate the word pool in the scene
				sharedInstance = FindObjectOfType(typeof(BBWordPool)) as BBWordPool;
				if(sharedInstance == null) {
					Debug.Log("Could not locate a BBWordPool object. You have to have exactly one BBWordPool in the scene.");
					return null;
				}
				
				sharedInstance.preloadPool();
			}
			return sharedInstance;
		}
		
	}
	
	
	private void preloadPool() {
		for (int i = 0; i < preloadBufferSize; ++i) {
			addNewWordToPool();
		}
	}
	
	private void addNewWordToPool() {
		GameObject wordObject = (GameObject)GameObject.Instantiate(wordPrefab);
		wordObject.transform.parent = this.transform;
		wordObject.SetActive(false);
		BBLayoutWord word = wordObject.GetComponent<BBLayoutWord>();
		// Each mesh is cached once when the word is created, not every time it is handed out.
		word.cacheMesh();
		pool.Add(word);
	}
	
	public BBLayoutWord nextAvailableWord() {
		
		if (pool.Count == 0) {
			for (int i = 0; i < 10; ++i) {
				this.addNewWordToPool();
			}
		}
		
		// The word is handed out still inactive and parented to the pool, so the caller must
		// reparent and activate it.
		BBLayoutWord result = pool[0];
		
		pool.RemoveAt(0);
		
		return result;
	}
	
	public void returnWordsToPool(List<BBLayoutWord> words) {
		for (int i = 0; i < words.Count; ++i) {
			this.returnWordToPool(words[i]);
		}
	}
	
	public void returnWordToPool(BBLayoutWord word) {
		word.gameObject.SetActive(false);
		word.gameObject.transform.parent = this.transform;
		pool.Add(word);
	}
}
