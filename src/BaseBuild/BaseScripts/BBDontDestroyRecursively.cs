/*
 * Marks the attached GameObject, and its children, to survive scene loads.
 */
using UnityEngine;

public class BBDontDestroyRecursively : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad( this.gameObject );
	}
}
