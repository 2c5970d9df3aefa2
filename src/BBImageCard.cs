using UnityEngine;

/// <summary>
/// Unity still calls the empty Start and Update on this component.
/// </summary>
public class BBImageCard : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
