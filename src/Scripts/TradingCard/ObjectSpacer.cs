/*
 * Lays out children in a line, each one step of horizontalSpace right and verticalSpace down from
 * the previous. It can start half a step in and can centre the row horizontally. In the editor,
 * OnDrawGizmos re-lays the children when either spacing changes.
 */
using UnityEngine;

public class ObjectSpacer : MonoBehaviour {
	
	public float verticalSpace = 100f;
	public float horizontalSpace;
	
	private float lastVertSpace = 0f;
	private float lastHorizSpace = 0f;
	
	public bool offsetFirstItem = false;
	public bool centerItems = false;
	
	void OnDrawGizmos(){
		if (verticalSpace == lastVertSpace && horizontalSpace == lastHorizSpace){
			return;	
		}
		
		spaceObjects();
		
		lastVertSpace = verticalSpace;
		lastHorizSpace = horizontalSpace;
	}
	
	public void placeObject(GameObject newObject){
		
		Vector3 currentPosition = Vector3.zero;
		
		if (offsetFirstItem){
			currentPosition.x += horizontalSpace / 2;
			currentPosition.y += verticalSpace / 2;
		}
		
		// Uses the child count from before parenting, so the object lands in the slot spaceObjects
		// would give that index; centring is not applied.
		currentPosition.y -= this.transform.childCount * verticalSpace;	
		currentPosition.x += this.transform.childCount * horizontalSpace;
		
		newObject.transform.parent = this.transform;
		newObject.transform.localPosition = currentPosition;
			
	}
	
	public void spaceObjects(){
		
		Vector3 currentPosition = Vector3.zero;
		
		if (offsetFirstItem){
			currentPosition.x += horizontalSpace / 2;
			currentPosition.y += verticalSpace / 2;
		}
		
		foreach (Transform child in transform){
			child.gameObject.transform.localPosition = currentPosition;
			currentPosition.y -= verticalSpace;
			currentPosition.x += horizontalSpace;
		}
		
		
		if (centerItems){
			// With horizontalSpace 100, three children and no offset, positions 0, 100 and 200 end
			// at x 300, so the shift is 100 and they become -100, 0 and 100.
			float totalAmount = currentPosition.x / 2 - (horizontalSpace / 2);
			foreach (Transform child in transform){
				currentPosition = child.gameObject.transform.localPosition;
				currentPosition.x -= totalAmount;
				
				child.gameObject.transform.localPosition = currentPosition;
				
			
			}
			
		}
		
		
	}
}
