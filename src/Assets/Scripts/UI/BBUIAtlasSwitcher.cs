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
		float height = Screen.height;
		if(Screen.width > height)
		{
			height = Screen.width;
		}
		if(height < hdResolutionCutoff)
		{
			referenceAtlas.replacement = sdAtlas;
		}
		else
		{
			referenceAtlas.replacement = hdAtlas;
		}
	}
}
