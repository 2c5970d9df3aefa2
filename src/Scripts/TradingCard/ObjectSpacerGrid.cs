/*
 * Arranges active children in a grid filled row by row, with columns items per row and each row
 * verticalSpace below the last. Inactive children are skipped and leave no gap. placeObject
 * re-lays the whole grid.
 */
using UnityEngine;

public class ObjectSpacerGrid : MonoBehaviour {
	
	public float verticalSpace = 50f;
	public float horizontalSpace = 50f;
	public GridDirection placement;

	public int columns = 2;
	
	private float lastVertSpace = 0f;
	private float lastHorizSpace = 0f;
	private int lastColumns = 0;
	
	void OnDrawGizmos(){
		if (verticalSpace == lastVertSpace && horizontalSpace == lastHorizSpace && lastColumns == columns){
			return;	
		}
		
		spaceObjects();
		
		lastVertSpace = verticalSpace;
		lastHorizSpace = horizontalSpace;
		lastColumns = columns;
	}
	
	public void placeObject(GameObject newObject){
		
	
		newObject.transform.parent = this.transform;
		
		spaceObjects();
			
	}
	
	public void spaceObjects(){
		
		Vector3 currentPosition = Vector3.zero;
		int currentRow = 0;
		foreach (Transform child in transform){
			
			if (child.gameObject.activeInHierarchy == false){
				continue;	
			}
			
			child.gameObject.transform.localPosition = currentPosition;
			currentRow++;
			currentPosition.x += horizontalSpace;
			// With columns 2 and spacing 50, children go to (0,0), (50,0), (0,-50) and (50,-50);
			// columns of 0 or less puts each child on its own row.
			if (currentRow >= columns){
				currentRow = 0;
				currentPosition.x = 0f;
				currentPosition.y -= verticalSpace;
			}
		}
		
	}
}
