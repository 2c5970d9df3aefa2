/*
 * Wraps one TextMesh word so a text layout can set its font, content, size, scale, alpha and
 * position. cacheMesh must run first because it alone assigns myTransform, which moveTo,
 * roundToPosition and resetScale use. It also fills textMesh when unset.
 */
using UnityEngine;

public class BBLayoutWord: MonoBehaviour
{
	public TextMesh textMesh;
	public bool dropShadow;
	public Transform myTransform;
	
	public void cacheMesh ()
	{
		if (textMesh == null) {
			textMesh = GetComponent<TextMesh> ();
		}
		myTransform = transform;
	}

	public void setMeshFont (Font newFont)
	{
		textMesh.font = newFont;
		renderer.material = newFont.material;
	}
	
	public void setContent (string content)
	{
		textMesh.text = content;
	}
	
	public void setStaticFontSize (float fontSize)
	{
		// Sets size through the transform scale with a shared character size, whereas setFontSize
		// uses the font's size at unit scale; each mode overwrites the other's scale.
		transform.localScale = Vector3.one * fontSize;
		textMesh.characterSize = BBFontController.staticFontCharacterSize;
	}
	
	public void setFontSize (float fontSize)
	{
		textMesh.characterSize = 10;
		textMesh.fontSize = (int)fontSize;
		transform.localScale = Vector3.one;
	}
	
	public void moveTo (Vector3 position)
	{
		roundToPosition (position);
	}
	
	public void resetScale ()
	{
		myTransform.localScale = Vector3.one;
	}
	
	public void compress (float factor)
	{
		Vector3 oldScale = transform.localScale;
		oldScale.x *= factor;
		transform.localScale = oldScale;
	}
	
	public virtual float wordWidth ()
	{
		return renderer.bounds.size.x;
	}
	
	public virtual float relativeWordWidth ()
	{
		// Dividing by the world x scale gives the unscaled width, so compress factors do not
		// change it.
		return (renderer.bounds.size.x) / transform.lossyScale.x;
	}

	public void roundToPosition (Vector3 pos)
	{
		// Only x and y are rounded to whole units; z passes through unchanged.
		pos.x = Mathf.Round (pos.x);
		pos.y = Mathf.Round (pos.y);
		myTransform.localPosition = pos;
	}
	
	public void setAlpha (float alpha)
	{
		Color theColor = textMesh.color;
		theColor.a = alpha;
		textMesh.color = theColor;
	}
}
