/*
 * Builds the avatar's body view from the current character's inventory. BBCharacterStateDidChange
 * joins power, gender and look keys into a name such as "HeroGenEBMale3" for the incognito sprite.
 * It loads the matching atlas and head number into the head and body sprites, applies three
 * colors, then shifts this object by power and gender. editorChangeTo drives the same sprites from
 * a short key without reading the character.
 */
using UnityEngine;

public class BBAvatarBodySprite : MonoBehaviour
{
	/// <summary>
	/// Its BBFloaty, if present, is enabled only for the SS variants.
	/// </summary>
	public GameObject holder;
	public GameObject energyBallMale;
	public GameObject energyBallFemale;
	public UISprite head;
	public UISprite body;
	public UISprite incognito;
	public UIAtlas femaleETSAtlas;
	public UIAtlas femalePSIAtlas;
	public UIAtlas femaleEBAtlas;
	public UIAtlas femaleSSAtlas;
	public UIAtlas maleETSAtlas;
	public UIAtlas malePSIAtlas;
	public UIAtlas maleEBAtlas;
	public UIAtlas maleSSAtlas;
	public float scaleFactor = .7f;
	/// <summary>
	/// imageShiftHack adds each offset to an x of zero for its own power and gender.
	/// </summary>
	public float femaleETSOffset = -200;
	public float femalePSIOffset = -200;
	public float femaleEBOffset = -200;
	public float femaleSSOffset = -200;
	public float maleETSOffset = -200;
	public float malePSIOffset = -200;
	public float maleEBOffset = -200;
	public float maleSSOffset = -200;


	// Use this for initialization
	public void Start ()
	{
		BBNotificationServer.instance.addObserver(gameObject, "BBCharacterStateDidChange");
		BBNotificationServer.instance.addObserver(gameObject, "BBShowIncognito");		
		BBNotificationServer.instance.addObserver(gameObject, "BBHideIncognito");		
	}
	
	public void showAvatar()
	{
		// DontRequireReceiver means no error when no ancestor handles the message.
		SendMessageUpwards("movePanelIn",SendMessageOptions.DontRequireReceiver);
	}
	
	
	public void hideAvatar()
	{
		SendMessageUpwards("movePanelOut",SendMessageOptions.DontRequireReceiver);
	}

	
	/// <summary>
	/// Lowercases the name and tests substrings, so "HeroGenEBMale3" returns maleEBAtlas; a name
	/// matching none falls back to femaleETSAtlas.
	/// </summary>
	public UIAtlas atlasFromName(string name)
	{
		if(name.ToLower().Contains("herogenpsifemale"))
		{
			return femalePSIAtlas;
		}
		if(name.ToLower().Contains("herogenssfemale"))
		{
			return femaleSSAtlas;
		}
		if(name.ToLower().Contains("herogenetsfemale"))
		{
			return femaleETSAtlas;
		}
		if(name.ToLower().Contains("herogenebfemale"))
		{
			return femaleEBAtlas;
		}
		if(name.ToLower().Contains("herogenpsimale"))
		{
			return malePSIAtlas;
		}
		if(name.ToLower().Contains("herogenssmale"))
		{
			return maleSSAtlas;
		}
		if(name.ToLower().Contains("herogenetsmale"))
		{
			return maleETSAtlas;
		}
		if(name.ToLower().Contains("herogenebmale"))
		{
			return maleEBAtlas;
		}
		return femaleETSAtlas;
	}
	
	public void BBCharacterStateDidChange()
	{
		BBCharacter character = BBGameController.instance.character;
		if(character == null)
		{
			return;
		}
		
		// Owning AvatarEnergyBlast and AvatarMale gives "HeroGenEBMale"; the look digit stays
		// separate because imageShiftHack compares this key exactly.
		string key = "HeroGen" + powerKey(character) + genderKey(character);
		string lookNum = lookKey(character);
		incognito.spriteName = key + lookNum;
		incognito.MakePixelPerfect();
		forceChangeToAtlas(atlasFromName(key), lookNum);
		setColorsToCharacter();
		imageShiftHack(key);
	}
	
	public void BBShowIncognito()
	{
		showIncognito();
	}
	
	public void BBHideIncognito()
	{
		hideIncognito();
	}
	
	public void showIncognito()
	{
		incognito.gameObject.SetActive(true);
	}
	
	public void hideIncognito()
	{
		incognito.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Takes keys like "EBMale3", "EBMale3INC" or "EBMaleColor". The prefix picks the atlas,
	/// maleETSAtlas when none matches; "INC" shows the incognito sprite; "Color" forces look "1".
	/// It sets no colors or position.
	/// </summary>
	public void editorChangeTo(string key)
	{
		Debug.Log("GO: " + key);
		UIAtlas theAtlas = maleETSAtlas;
		if(key.StartsWith("ETSFemale"))
		{
			theAtlas = femaleETSAtlas;
		}
		if(key.StartsWith("ETSMale"))
		{
			theAtlas = maleETSAtlas;
		}
		if(key.StartsWith("EBFemale"))
		{
			theAtlas = femaleEBAtlas;
		}
		if(key.StartsWith("EBMale"))
		{
			theAtlas = maleEBAtlas;
		}
		if(key.StartsWith("SSFemale"))
		{
			theAtlas = femaleSSAtlas;
		}
		if(key.StartsWith("SSMale"))
		{
			theAtlas = maleSSAtlas;
		}
		if(key.StartsWith("PSIFemale"))
		{
			theAtlas = femalePSIAtlas;
		}
		if(key.StartsWith("PSIMale"))
		{
			theAtlas = malePSIAtlas;
		}
		
		if(key.EndsWith("INC"))
		{
			showIncognito();
			incognito.spriteName = "HeroGen" + key.Replace("INC",string.Empty);
			incognito.MakePixelPerfect();
		}
		else
		{
			hideIncognito();
		}
		
		if(key.EndsWith("Color"))
		{
			forceChangeToAtlas(theAtlas,"1");
			return;
		}
					
		string realKey = key.Replace("INC",string.Empty);
		// For "EBMale3INC" this leaves "3"; only the last character is used, so looks must be one
		// digit.
		realKey = realKey.Substring(realKey.Length -1);
		Debug.Log("GO: " + key);
		forceChangeToAtlas(theAtlas,realKey);
	}
	
	/// <summary>
	/// Body is always the "body" sprite; only the head varies with lookNum, e.g. "head3".
	/// </summary>
	public void forceChangeToAtlas(UIAtlas theAtlas, string lookNum)
	{
		head.atlas = theAtlas;
		body.atlas = theAtlas;
		body.spriteName = "body"; 
		head.spriteName = "head" + lookNum;
		head.MakePixelPerfect();
		body.MakePixelPerfect();
	}
	
	public void setColorsTo(Color colorA, Color colorB, Color colorC)
	{
		Material mat = body.material;
		mat.SetColor("_ColorA",colorA);
		mat.SetColor("_ColorB",colorB);
		mat.SetColor("_ColorC",colorC);
		mat = head.material;
		mat.SetColor("_ColorA",colorA);
		mat.SetColor("_ColorB",colorB);
		mat.SetColor("_ColorC",colorC);		
	}
	
	public void setColorsToCharacter()
	{
		setColorsTo(BBAvatarImage.primaryColor(),BBAvatarImage.secondaryColor(),BBAvatarImage.tertiaryColor());
	}
	
	
	public void makeFloaty(bool doFloat)
	{
		// Without a BBFloaty on holder this does nothing.
		BBFloaty floaty = holder.gameObject.GetComponent<BBFloaty>();
		if(floaty != null)
		{
			floaty.enabled = doFloat;
		}
	}
	
	/// <summary>
	/// Turns off floating and both energy balls. At most one exact match then sets x to its offset
	/// and turns back on floating for SS or the matching energy ball for EB. Example:
	/// "HeroGenEBFemale" with offset -200 gives x = -200. An unmatched name leaves the position
	/// unchanged.
	/// </summary>
	public void imageShiftHack(string hackName)
	{
		Vector3 position = transform.localPosition;
		position.x = 0f;
		makeFloaty(false);
		energyBallMale.SetActive(false);
		energyBallFemale.SetActive(false);

		if(hackName == "HeroGenSSFemale")
		{
			makeFloaty(true);
			position.x += femaleSSOffset;
			transform.localPosition = position;
		}
		if(hackName == "HeroGenPSIFemale")
		{
			position.x += femalePSIOffset;
			transform.localPosition = position;
		}
		if(hackName == "HeroGenETSFemale")
		{
			position.x += femaleETSOffset;
			transform.localPosition = position;
		}
		if(hackName == "HeroGenEBFemale")
		{
			position.x += femaleEBOffset;
			transform.localPosition = position;
			energyBallFemale.SetActive(true);
		}
		if(hackName == "HeroGenEBMale")
		{
			position.x += maleEBOffset;
			transform.localPosition = position;
			energyBallMale.SetActive(true);
		}
		if(hackName == "HeroGenETSMale")
		{
			position.x += maleETSOffset;
			transform.localPosition = position;
		}
		if(hackName == "HeroGenSSMale")
		{
			position.x += maleSSOffset;
			transform.localPosition = position;
			makeFloaty(true);
		}
		if(hackName == "HeroGenPSIMale")
		{
			position.x += malePSIOffset;
			transform.localPosition = position;
		}
	}	
	
	/// <summary>
	/// Null or no AvatarMale gives "Female".
	/// </summary>
	public static string genderKey(BBCharacter character)
	{
		if(character == null)
		{
			return "Female";
		}
		if(character.inventoryItemQuantity("AvatarMale") > 0)
		{
			return "Male";
		}
		return "Female";
	}
	
	/// <summary>
	/// Checked in priority order, so owning both AvatarEnergyBlast and AvatarETS gives "EB"; owning
	/// none, or a null character, gives "SS".
	/// </summary>
	public static string powerKey(BBCharacter character)
	{
		if(character == null)
		{
			return "SS";
		}
		if(character.inventoryItemQuantity("AvatarEnergyBlast") > 0)
		{
			return "EB";
		}
		if(character.inventoryItemQuantity("AvatarETS") > 0)
		{
			return "ETS";
		}
		if(character.inventoryItemQuantity("AvatarPsionic") > 0)
		{
			return "PSI";
		}
		return "SS";
	}
	
	/// <summary>
	/// The first owned look from 1 to 4 wins; owning none yields "5", while a null character yields
	/// "1".
	/// </summary>
	public static string lookKey(BBCharacter character)
	{
		if(character == null)
		{
			return "1";
		}
		if(character.inventoryItemQuantity("AvatarLook1") > 0)
		{
			return "1";
		}
		if(character.inventoryItemQuantity("AvatarLook2") > 0)
		{
			return "2";
		}
		if(character.inventoryItemQuantity("AvatarLook3") > 0)
		{
			return "3";
		}
		if(character.inventoryItemQuantity("AvatarLook4") > 0)
		{
			return "4";
		}		
		return "5";
	}	
	
	/// <summary>
	/// Scales both sides by one factor: first to match maxHeight, then to maxWidth if the width
	/// overflows. Example: limits 100 by 100 and size 200 by 100 give factor 1 and width 200, too
	/// wide, so factor 0.5 gives 100 by 50.
	/// </summary>
	public Rect fitToSize( float maxWidth, float maxHeight, float width, float height)
	{
		Rect r = new Rect(0,0,0,0);
		float tempFactor = maxHeight/height;
		r.width = width * tempFactor;
		r.height = height * tempFactor;
		if(r.width <= maxWidth)
		{
			return r;
		}
		
		tempFactor = maxWidth/width;
		r.width = width * tempFactor;
		r.height = height * tempFactor;
		return r;
	}	
}
