using UnityEngine;

/// <summary>
/// A word that refers to the original blackboard, e.g. 'it'.
/// </summary>
public class BBReferenceWord : MonoBehaviour 
{
	public TextMesh textMesh;
	
	// Use this for initialization
	void Start () 
	{
	}
}
