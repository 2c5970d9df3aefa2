/*
 * Places the object at a screen edge or corner chosen by a pivot, in local units corrected for
 * ancestor adjusters, inset by per-edge padding. Optional landscape clamping and a configured
 * TV-safe offset are applied afterwards.
 */
using UnityEngine;

public class SnapToEdge : ResolutionAdjustment
{
	public UIWidget.Pivot edge = UIWidget.Pivot.Center;
	protected Vector3 startPos;
	protected Vector3 endPos;
	
	public BBBlockPadding edgePadding = default(BBBlockPadding);
	
	public Vector3 tvSafeAdjust = Vector3.zero;
	public bool fakeFearPaddingForLandscape = false;
	
	public override void BBAdjustToNewResolution()
	{
		Vector3 edgePos = this.edgePosition();
		this.transform.localPosition = edgePos;
	}
	
	public Vector3 edgePosition()
	{
		Vector3 edgePos = Vector3.zero;
		
		// z is kept so snapping never changes depth; a Center pivot leaves x and y at zero.
		edgePos.z = this.transform.localPosition.z;
		
		// Half the screen is converted to local units. For example, 1920 wide under an ancestor
		// scale of 1.5 gives 640, so TopRight with right padding 20 yields x 620.
		float halfScreenWidth = Screen.width / 2f;
		float halfScreenHeight = Screen.height / 2f;
		
		Vector3 widgetScale = ResolutionAdjustment.resolutionScale(this.transform);
		halfScreenWidth /= widgetScale.x;
		halfScreenHeight /= widgetScale.y;
		
		if(edge == UIWidget.Pivot.Top || edge == UIWidget.Pivot.TopRight || edge == UIWidget.Pivot.TopLeft)
		{
			edgePos.y += halfScreenHeight - edgePadding.top; 
		}

		if(edge == UIWidget.Pivot.Bottom || edge == UIWidget.Pivot.BottomRight || edge == UIWidget.Pivot.BottomLeft)
		{
			edgePos.y -= halfScreenHeight - edgePadding.bottom; 
		}
		
		if(edge == UIWidget.Pivot.Right || edge == UIWidget.Pivot.TopRight || edge == UIWidget.Pivot.BottomRight)
		{
			edgePos.x += halfScreenWidth - edgePadding.right;
		}
		
		if(edge == UIWidget.Pivot.Left || edge == UIWidget.Pivot.TopLeft || edge == UIWidget.Pivot.BottomLeft)
		{
			edgePos.x -= halfScreenWidth - edgePadding.left;
		}
		
		// In landscape, x is clamped to plus or minus 600, so the 620 above becomes 600.
		if(fakeFearPaddingForLandscape == true)				// meh
		{
			if(halfScreenWidth > halfScreenHeight) // landscape
			{
				if(edgePos.x > 600)
				{
					edgePos.x = 600;
				}
				if(edgePos.x < -600)
				{
					edgePos.x = -600;
				}
			}
		}
		
		if(BBConfigManager.instance.boolForKey("use tv safe mode"))
		{
			edgePos += tvSafeAdjust;
		}
		
		return edgePos;
	}
}
