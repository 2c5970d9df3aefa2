/*
 * Editor tool: ticking tintNow applies colorTint once on the next gizmo draw, then clears the
 * flag. Labels and, optionally, all widgets on the object are tinted, and with recurse set every
 * descendant is visited depth-first.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BBUIMassColorTinter : MonoBehaviour 
{
	public bool tintNow;
	public Color colorTint = Color.white;
	
	public bool recurse;
	public bool includeLabels = true;
	public bool includeAllWidgets;
	void OnDrawGizmos()
	{
		if(tintNow)
		{
			Debug.Log("TINT!!");
			tintNow = false;
			setColor(gameObject);
		}
		
	}
	
	public void setColor(GameObject widgetObject)
	{
		if(includeLabels)
		{
			UILabel labelToAdjust = widgetObject.GetComponent<UILabel>();
			if(labelToAdjust != null)
			{
				labelToAdjust.color = colorTint;
			}
		}
		if(includeAllWidgets)
		{
			UIWidget widgetToAdjust = widgetObject.GetComponent<UIWidget>();
			if(widgetToAdjust != null)
			{
				widgetToAdjust.color = colorTint;
			}
		}
		if(!recurse)
		{
			return;
		}
		foreach(Transform kid in widgetObject.transform)
		{
			setColor(kid.gameObject);
		}
	}
}
