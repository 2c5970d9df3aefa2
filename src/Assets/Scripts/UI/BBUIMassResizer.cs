/*
 * Editor tool: ticking makePixelPerfectNow makes the widget pixel-perfect, then multiplies its
 * scale by scaleFactor once, e.g. 64 becomes 32 at 0.5.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BBUIMassResizer : MonoBehaviour 
{
	public bool makePixelPerfectNow;
	public float scaleFactor = 0.5f;
	void OnDrawGizmos()
	{
		if(makePixelPerfectNow)
		{
			makePixelPerfectNow = false;
			UIWidget widget = GetComponent<UIWidget>();
			if(widget == null)
			{
				return;
			}
			widget.MakePixelPerfect();
			widget.transform.localScale = widget.transform.localScale * scaleFactor;
		}
	}
}
