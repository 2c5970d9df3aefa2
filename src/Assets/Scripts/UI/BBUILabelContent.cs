/*
 * Fills a text element from a config string key, preferring an NGUI UILabel and falling back to a
 * TextMesh, then shrinks it to fit maxWidth and maxHeight. Awake records the original scale and
 * character size that every resize starts from, loads the key, and subscribes to BBConfigDidUpdate
 * to reload it. popLabelContent hides the element at zero scale and later pops it in through
 * BBPopupper.
 */
using UnityEngine;

public class BBUILabelContent : MonoBehaviour 
{
	public string stringKey;
	public UILabel theLabel;
	public TextMesh theMesh;
	public float maxWidth;
	public float maxHeight;
	
	public Vector3 originalScale;
	public float originalCharacterSize  = 10;
	
	void Awake()
	{
		originalScale = gameObject.transform.localScale;
		theLabel = gameObject.GetComponent<UILabel>();
		theMesh = GetComponent<TextMesh>();
		if(theMesh != null)
		{
			originalCharacterSize = theMesh.characterSize;
		}
		// With no key, nothing is loaded and no config subscription is made.
		if(stringKey == null || stringKey.Length == 0)
		{
			return;
		}
		setLabelContentKey(stringKey);
		BBNotificationServer.instance.addObserver(gameObject,"BBConfigDidUpdate");
	}
	
	public void BBConfigDidUpdate()
	{
		if(stringKey == null || stringKey.Length < 1)
		{
			return;
		}
		setLabelContentKey(stringKey);
	}
	
	public void appendContent(string content)
	{
		setLabelContent(theLabel.text + content);
	}
	
	public void setLabelColor(Color theColor)
	{
		if(theMesh == null)
		{
			theMesh = GetComponent<TextMesh>();
		}
		theMesh.color = theColor;
	}
	
	public void setLabelContentKey(string key)
	{
		if(BBConfigManager.instance.stringForKey(key) == null)
		{
			// A missing key is shown as the text cant find followed by the key.
			setLabelContent("cant find " + key);
			return;
		}
		setLabelContent(BBConfigManager.instance.stringForKey(key));
	}
	
	public void popLabelContent(string content,float popDelay)
	{
		setLabelContent(content);
		gameObject.transform.localScale = Vector3.zero;
		Invoke("popup",popDelay);
	}
	
	public void popup()
	{
		BBPopupper.lerpPop(transform);
	}
	
	public void setLabelContent(string content)
	{
		if(theLabel == null)
		{
			theLabel = gameObject.GetComponent<UILabel>();
		}
		if(theLabel == null)
		{
			if(theMesh == null)
			{
				theMesh = GetComponent<TextMesh>();
				
			}
			if(theMesh != null)
			{
				theMesh.text = content;
				autoSizeMesh();				
			}
		}
		else
		{
			theLabel.text = content;
			// The label is marked changed before sizing reads its size, and again after the scale
			// is adjusted.
			theLabel.MarkAsChanged();
			autoSizeLabel();
			theLabel.MarkAsChanged();
		}
	}
	
	public void updateDisplay()
	{
		autoSizeLabel();
	}
	
	public float meshWidth()
	{
		// Dividing the world bounds by the lossy scale gives the width in the object's own units,
		// the units maxWidth is compared in.
		return theMesh.renderer.bounds.size.x/transform.lossyScale.x;
	}
	
	public float meshHeight()
	{
		return theMesh.renderer.bounds.size.y/transform.lossyScale.y;
	}
	
	void autoSizeMesh()
	{
		theMesh.characterSize = originalCharacterSize;
		gameObject.transform.localScale = originalScale;
		if(maxWidth < 1)
		{
			return;
		}
		// Steps the character size down by 0.5 from the original until the width fits or the size
		// reaches zero.
		while(meshWidth() > maxWidth && theMesh.characterSize > 0)
		{
			theMesh.characterSize -= 0.5f;
		}
	}
	
	void autoSizeLabel()
	{
		if(theLabel == null)
		{
			theLabel = gameObject.GetComponent<UILabel>();
		}
		// Sizing always starts from originalScale, so a shorter text can grow back; a maxWidth
		// below 1 turns sizing off.
		gameObject.transform.localScale = originalScale;
		if(maxWidth < 1)
		{
			return;
		}
		theLabel = gameObject.GetComponent<UILabel>();
		Vector2 relativeSize = theLabel.relativeSize;
		relativeSize.x *= gameObject.transform.localScale.x;
		relativeSize.y *= gameObject.transform.localScale.y;

		Vector3 scaleToUse = gameObject.transform.localScale;
		// relativeSize times scale is the fitted extent; x and y scale drop by 1 per step while z
		// is held at 1. Example: scale 75, relativeSize.x 4 (width 300) and maxWidth 250 stop at
		// scale 62, width 248.
		while(relativeSize.x > maxWidth )
		{
			scaleToUse.x -= 1;
			scaleToUse.y -= 1;
			scaleToUse.z = 1;
			gameObject.transform.localScale = scaleToUse;
			relativeSize = theLabel.relativeSize;
			relativeSize.x *= gameObject.transform.localScale.x;
			relativeSize.y *= gameObject.transform.localScale.y;
		}
		// Height is fitted only when maxHeight is 1 or more, continuing from the width-fitted
		// scale.
		if(maxHeight < 1)
		{
			return;
		}
		while(relativeSize.y > maxHeight)
		{
			scaleToUse.x -= 1;
			scaleToUse.y -= 1;
			scaleToUse.z = 1;
			gameObject.transform.localScale = scaleToUse;
			relativeSize = theLabel.relativeSize;
			relativeSize.x *= gameObject.transform.localScale.x;
			relativeSize.y *= gameObject.transform.localScale.y;
		}

	}
	
	void __OnDrawGizmos()
	{
		if(maxWidth < 1)
		{
			return;
		}
		
		originalScale = new Vector3(75,75,1);
		autoSizeLabel();
	}

	
}
