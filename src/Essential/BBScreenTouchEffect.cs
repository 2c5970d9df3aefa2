/*
 * When the left button is released, or else when the first touch ends, plays a click sound and
 * fires the particle system at that screen position.
 */
using UnityEngine;

public class BBScreenTouchEffect : MonoBehaviour
{
	public ParticleSystem system;
	private Vector3 touchPosition = Vector3.zero;
	private Vector2 touchScreenPosition = Vector3.zero;

	void Update()
	{

		if(Input.GetMouseButtonUp(0)) // 0 is left
		{
		
			touchPosition.x = Input.mousePosition.x;
			touchPosition.y = Input.mousePosition.y;

			playEffect(this.touchPosition);	
		}
		
		else if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				touchScreenPosition = Input.GetTouch(0).position;

				touchPosition.x = touchScreenPosition.x;
				touchPosition.y = touchScreenPosition.y;
				
				playEffect(this.touchPosition);
			}
				
		}


	}
	
	
	private void playEffect(Vector3 position)
	{
		BBSoundFX.instance.PlayClickSound();
		
		// Screen coordinates are used directly as the local position, with z kept at 0.
		system.transform.localPosition = position;
		system.gameObject.SetActive(true);
		system.Play(true);
	}



}
