using UnityEngine;

public class BBSetRandomColor : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
	{
		BBCharacter character = BBGameController.instance.character;
		
		Color prim = BBColorPicker.randomPrimaryColor();
		Color secoo = BBColorPicker.randomSecondaryColor();
		character.setItem("AvatarPrimaryRed",(int)(prim.r * 255));
		character.setItem("AvatarPrimaryGreen",(int)(prim.g * 255));
		character.setItem("AvatarPrimaryBlue",(int)(prim.b * 255));
		
		character.setItem("AvatarSecondaryRed",(int)(secoo.r * 255));
		character.setItem("AvatarSecondaryGreen",(int)(secoo.g * 255));
		character.setItem("AvatarSecondaryBlue",(int)(secoo.b * 255));
		
	}
}
