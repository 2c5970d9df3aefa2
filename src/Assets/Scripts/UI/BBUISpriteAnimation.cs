/*
 * Plays a list of sprite frames on one UISprite at framesPerSecond using coroutines, either
 * forward with optional looping or backward once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BBUISpriteFrame
{
	public string spriteName;
	public float spriteScale;
}

public class BBUISpriteAnimation : MonoBehaviour
{
	public bool loop;
	public UISprite mySprite;
	public float framesPerSecond = 12;
	public BBUISpriteFrame[] frames;
	public string spriteSuffix = string.Empty;
	int currentFrameIndex;

	public bool playInReverseOnStart = true;

	public bool doAnimate;

	void Start()
	{
		if(doAnimate)
			startAnimation();
	}
	
	IEnumerator animateReverse()
	{
		// Runs from the last frame down to frame 0 inclusive, then ends; with no frames the loop
		// never starts.
		while(currentFrameIndex >= 0)
		{
			setFrame(currentFrameIndex);
			currentFrameIndex--;
			
			yield return new WaitForSeconds(1.0f / framesPerSecond);
			
		}
	}

	public void startAnimationReverse()
	{
		currentFrameIndex = frames.Length - 1;
		StartCoroutine(animateReverse());
	}
	
	public void startAnimation()
	{
		currentFrameIndex = 0;
		StartCoroutine(animate());
	}
	
	IEnumerator animate()
	{
		while(currentFrameIndex < frames.Length)
		{
			setFrame(currentFrameIndex);
			currentFrameIndex++;
			
			yield return new WaitForSeconds(1.0f / framesPerSecond);
			
			// The index wraps only after the wait, so a looping animation never ends on its own;
			// otherwise it ends after the last frame.
			if(loop && currentFrameIndex == frames.Length)
			{
				currentFrameIndex = 0;
			}
		}
	}
	
	public void setFrame(int index)
	{
		BBUISpriteFrame frame = frames[index];
		mySprite.spriteName = frame.spriteName + spriteSuffix;
		// spriteScale multiplies the scale that MakePixelPerfect has just set from the sprite.
		mySprite.MakePixelPerfect();
		mySprite.gameObject.transform.localScale = mySprite.gameObject.transform.localScale * frame.spriteScale;
	}
}
