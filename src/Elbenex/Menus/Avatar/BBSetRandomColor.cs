/*
 * On Awake stores a random primary and secondary color in the character as six item quantities
 * from 0 to 255, the form BBSetShaderColors reads back.
 */
using UnityEngine;

public class BBSetRandomColor : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		BBCharacter character = BBGameController.instance.character;
		
		Color primary = BBColorPicker.randomPrimaryColor();
		Color secondary = BBColorPicker.randomSecondaryColor();
		// The cast truncates, so 1.0 stores 255 while 0.5 stores 127, not 128.
		character.setItem("AvatarPrimaryRed",(int)(primary.r * 255));
		character.setItem("AvatarPrimaryGreen",(int)(primary.g * 255));
		character.setItem("AvatarPrimaryBlue",(int)(primary.b * 255));
		
		character.setItem("AvatarSecondaryRed",(int)(secondary.r * 255));
		character.setItem("AvatarSecondaryGreen",(int)(secondary.g * 255));
		character.setItem("AvatarSecondaryBlue",(int)(secondary.b * 255));
		
	}
}
