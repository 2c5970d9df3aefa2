/*
 * Base component for objects that rescale or reposition themselves when the screen resolution
 * changes, plus static helpers for the sizing math. Subclasses override BBAdjustToNewResolution.
 * Start can run it once, and it registers the object with the notification server under that
 * method name. The helpers turn pixel screen size into an object's local units by dividing by the
 * scale of ancestor adjusters, then fit or fill a rectangle into that space.
 */
using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour
{
	public bool adjustAtStart;
	
	void Start()
	{
		if(adjustAtStart)
			BBAdjustToNewResolution();
		
		// Registration is skipped when no notification server instance exists.
		if(BBNotificationServer.instance != null)
			BBNotificationServer.instance.addObserver(this.gameObject, "BBAdjustToNewResolution");
	}
	
	// override this
	public virtual void BBAdjustToNewResolution()
	{
		
	}
	
	public static float effectiveScreenHeight(Transform theTransform)
	{
		Vector3 scale = resolutionScale(theTransform);
		return Screen.height / scale.y;
	}
	
	public static float effectiveScreenWidth(Transform theTransform)
	{
		Vector3 scale = resolutionScale(theTransform);
		return Screen.width / scale.x;
	}
	
	/// <summary>
	/// Multiplies the local scales of each ancestor, excluding this object, that carries a
	/// ResolutionAdjustment. For example, parents scaled 2 and 0.5 give 1. Ancestors without the
	/// component are ignored.
	/// </summary>
	public static Vector3 resolutionScale(Transform theTransform)
	{
		Transform walk = theTransform.parent;
		Vector3 multScale = Vector3.one;
		for(; walk != null; walk = walk.parent)
		{
			ResolutionAdjustment r = walk.gameObject.GetComponent<ResolutionAdjustment>();
			if(r != null)
			{
				multScale.x *= walk.localScale.x;
				multScale.y *= walk.localScale.y;
				multScale.z *= walk.localScale.z;				
			}
		}
		
		return multScale;
	}
	
	
	public static Rect fitToScreen(Rect source, Transform theTransform)
	{
		Vector3 scale = resolutionScale(theTransform);
		return fitToScreen (source, Screen.width / scale.x, Screen.height / scale.y);
	}
	
    /// <summary>
    /// Keeps aspect ratio: match the height, and if that is too wide, match the width instead. For
    /// example, 768x1024 into 1080x1920 gives 1440x1920 by height; that is too wide, so width scale
    /// 1.40625 gives 1080x1440. Position is copied unchanged.
    /// </summary>
    public static Rect fitToScreen(Rect source, float screenWidth, float screenHeight)
    {
        Rect fitted = source;

        // first try fitting the height
        float heightScale = screenHeight / source.height;
        fitted.width = source.width * heightScale;
        fitted.height = source.height * heightScale;

        if (fitted.width <= screenWidth)
        {
            return fitted;
            // it fits!
        }

        heightScale = screenWidth / source.width;
        fitted.width = source.width * heightScale;
        fitted.height = source.height * heightScale;

        return fitted;
    }
	
    public static Rect fitToScreen(Rect source)
    {
        return fitToScreen(source, Screen.width, Screen.height);
    }
	
    public static Rect fillScreen(Rect source, Transform theTransform)
    {
		Vector3 scale = resolutionScale(theTransform);
		return fillScreen(source, Screen.width / scale.x, Screen.height / scale.y);
	}
	
    public static Rect fillScreen(Rect source)
    {
        return fillScreen(source, Screen.width, Screen.height);
    }

    /// <summary>
    /// Mirror of fitToScreen: the height match is kept only if it is at least as wide as the
    /// screen, so the result covers it. The same 768x1024 into 1080x1920 returns 1440x1920.
    /// </summary>
    public static Rect fillScreen(Rect source, float screenWidth, float screenHeight)
    {
        Rect filled = source;

        // first try fitting the height
        float heightScale = screenHeight / source.height;
        filled.width = source.width * heightScale;
        filled.height = source.height * heightScale;

        if (filled.width >= screenWidth)
        {
            return filled;
            // it fits!
        }

        heightScale = screenWidth / source.width;
        filled.width = source.width * heightScale;
        filled.height = source.height * heightScale;

        return filled;
    }
}
