/*
 * Finds the one font controller in the scene on first use. It chooses between a regular and a
 * dyslexic default font from a stored preference, and it picks a size adjustment from the screen's
 * DPI and width. bootstrap reads the saved "BBFontSetting" value, uses "regular" when none is
 * saved, and passes it to changeFont. changeFont sets defaultFont and writes both preferences
 * back. bootstrap then calls BBAdjustToNewResolution to set currentFontAdjust.
 */
using UnityEngine;
using System;

public class BBFontController : MonoBehaviour
{
	private static BBFontController sharedInstance;
	public float lineSpacing = 0.9f;
	public float baselineOffset = 0.1f;
	public float baseFontSize = 32;
	public float basePointSize = 22;
	public static Single staticFontCharacterSize = 0.5F;
	
	public int currentFontSetIndex;
	public float currentFontAdjust;
	
	
	public Font dyslexicFont;
	public Font regularFont;

	public Font[] specialFonts;

	/* custom fonts */
	public Font defaultFont;
	
	public static BBFontController instance
	{
		get {
			// search for fresh if it does not exist or go null
			if (sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBFontController)) as BBFontController;
				if (sharedInstance == null)
				{
					Debug.Log("Could not locate a BBFontController object. You have to have exactly one BBFontController in the scene.");
					return null;
				}
			}
			
			return sharedInstance;
		}
	}
	
	public static float pointSize( float characterSize)
	{
		// The result scales by baseFontSize / 10, so a characterSize of 0.5 with baseFontSize 32
		// gives 1.6.
		return characterSize*instance.baseFontSize/10.0f;
	}

	void bootstrap()
	{
		string fontSetting = PlayerPrefs.GetString("BBFontSetting",string.Empty);
		if(fontSetting.Length < 1)
			fontSetting = "regular";

		changeFont(fontSetting);
		BBAdjustToNewResolution();
	}
	
	public Font fontWithName( string fontName)
	{
		string checkName = fontName.ToLower();
		// While the dyslexic font is the default, it is returned for every name, including names
		// in specialFonts. Otherwise names are matched ignoring case, and unmatched names fall
		// back to defaultFont.
		if(defaultFont == dyslexicFont)
			return dyslexicFont;

		for(var i=0;i<specialFonts.Length;i++)
		{
			if(specialFonts[i].name.ToLower() == checkName)
				return specialFonts[i];

		}
		return defaultFont;
	}
	
	public void changeFont(string fontName)
	{
		// "default" keeps the dyslexic font only if it was enabled before. Any other name,
		// including "regular", selects regularFont. The name is saved exactly as passed.
		if(fontName == "dyslexic" || (fontName == "default" && PlayerPrefs.GetInt("BBDyslexicEnabled") == 1))
		{
			defaultFont = dyslexicFont;
			PlayerPrefs.SetInt("BBDyslexicEnabled",1);
		}
		else
		{
			defaultFont = regularFont;
			PlayerPrefs.SetInt("BBDyslexicEnabled",0);
		}

		PlayerPrefs.SetString("BBFontSetting",fontName);
	}


		public void BBAdjustToNewResolution()
		{
			Debug.Log("SCREEN DPI:" + Screen.dpi);

			// Checks run in order: 0 DPI on a screen narrower than 768 px gives 6; any other DPI
			// under 100 gives 3. After that, 1080 px at 400 DPI is 2.7 in, giving 6; 1536 px at
			// 326 DPI is 4.7 in, giving 4; 5 in or more gives 0.
			if(Screen.dpi == 0 && Screen.width < 768)
			{
				currentFontAdjust = 6;
				return;	
			}

			if(Screen.dpi < 100)
			{
				currentFontAdjust = 3;
				return;
			}

			float screenWidthInches = Screen.width / Screen.dpi;

			
			if(screenWidthInches < 3)
			{
				currentFontAdjust = 6;
				return;
			}
			if(screenWidthInches < 5)
			{
				currentFontAdjust = 4;
				return;
				
			}
			
			currentFontAdjust = 0;
			
			
		}
	
}
