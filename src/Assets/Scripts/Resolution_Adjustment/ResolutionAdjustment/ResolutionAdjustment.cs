using UnityEngine;

public class ResolutionAdjustment : MonoBehaviour
{
	public bool adjustAtStart;
	
	void Start()
	{
		if(adjustAtStart)
			BBAdjustToNewResolution();
		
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
	
    public static Rect fitToScreen(Rect source, float screenWidth, float screenHeight)
    {
        Rect t1 = source;
        float screenWidth_ = screenWidth;
        float screenHeight_ = screenHeight;

        // first try fitting the height
        float heightScale = screenHeight_ / source.height;
        t1.width = source.width * heightScale;
        t1.height = source.height * heightScale;

        if (t1.width <= screenWidth_)
        {
            return t1;
            // it fits!
        }

        heightScale = screenWidth_ / source.width;
        t1.width = source.width * heightScale;
        t1.height = source.height * heightScale;

        return t1;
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

    public static Rect fillScreen(Rect source, float screenWidth, float screenHeight)
    {
        Rect t1 = source;
        float screenWidth_ = screenWidth;
        float screenHeight_ = screenHeight;

        // first try fitting the height
        float heightScale = screenHeight_ / source.height;
        t1.width = source.width * heightScale;
        t1.height = source.height * heightScale;

        if (t1.width >= screenWidth_)
        {
            return t1;
            // it fits!
        }

        heightScale = screenWidth_ / source.width;
        t1.width = source.width * heightScale;
        t1.height = source.height * heightScale;

        return t1;
    }
}
