/*
 * Spins the object around its local z axis by speed degrees per second, scaled by frame time.
 */
using UnityEngine;

public class BBSpinner : MonoBehaviour
{
	public float speed = -10;
	
	void Update ()
	{
		transform.Rotate(Vector3.forward, speed * Time.deltaTime);
	}
}
