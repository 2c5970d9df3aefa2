/*
 * Serializable records that pair a mood string with an on flag, a material or a sprite name.
 */
using UnityEngine;

[System.Serializable]
public class MoodActive
{
	public string moodString;
	public bool isActive;
}

[System.Serializable]
public class MoodMaterialData
{
	public string moodString;
	public Material moodMat;
}

[System.Serializable]
public class MoodUIData
{
	public string moodString;
	public string spriteString;
}
