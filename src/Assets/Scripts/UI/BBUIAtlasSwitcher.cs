/*
 * At Awake, points a reference UIAtlas at either the SD or the HD atlas, chosen by comparing the
 * screen's longer side with hdResolutionCutoff.
 */
using UnityEngine;

public class BBUIAtlasSwitcher : MonoBehaviour 
{
	public UIAtlas referenceAtlas;
	public UIAtlas sdAtlas;
	public UIAtlas hdAtlas;
	public float hdResolutionCutoff = 1100;
	
	public void Awake()
	{
		if(referenceAtlas == null)
		{
			referenceAtlas = GetComponent<UIAtlas>();
		}
		float longerSide = Screen.height;
		if(Screen.width > longerSide)
		{
			longerSide = Screen.width;
		}
		// Example: 1024x768 gives 1024, which is below 1100, so SD is used; 2048x1536 picks HD.
		if(longerSide < hdResolutionCutoff)
		{
			referenceAtlas.replacement = sdAtlas;
		}
		else
		{
			referenceAtlas.replacement = hdAtlas;
		}
	}
}
