/*
 * Declares an empty colorLink handler that takes a chunk and does nothing.
 */
using UnityEngine;

public class LinkActions : MonoBehaviour
{

	void performAction_colorLink( BBHashTable chunk  )
	{
	}
}
