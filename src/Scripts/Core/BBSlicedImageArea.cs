/*
 * A sliced variant of BBImageArea that adds nothing to the inherited behavior.
 */
using UnityEngine;

public class BBSlicedImageArea : BBImageArea {
	
}
