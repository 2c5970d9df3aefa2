/*
 * Holds primary and secondary color palettes for avatars and hands out colors through static
 * methods that find the scene's single BBColorPicker. bootstrap fills both lists from strings of
 * the form "Name r,g,b", and colorsByName also stores each one under its lowercase name. primary
 * and secondary wrap an index around their list, and the random methods pick any entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class BBColorPicker : MonoBehaviour
{
	/// <summary>
	/// Order matters: primary(index) and randomPrimaryColor read entries by position, and a name
	/// listed twice occupies two positions.
	/// </summary>
	public List<Color> primaryColors = new List<Color>();
	public List<Color> secondaryColors = new List<Color>();
	/// <summary>
	/// Keyed by lowercase name; adding a name again overwrites its color here while the lists keep
	/// both entries.
	/// </summary>
	Dictionary<string,Color> colorsByName = new Dictionary<string,Color>();
	
	static BBColorPicker sharedInstance = null;
	/// <summary>
	/// Caches the first BBColorPicker that FindObjectOfType returns. When none exists it logs and
	/// returns null, and later calls search again because the cache stays null.
	/// </summary>
	public static BBColorPicker instance {
		get {
			if(sharedInstance == null)
			{
				sharedInstance = FindObjectOfType(typeof(BBColorPicker)) as BBColorPicker;
			
				if(sharedInstance == null)
     			{
					Debug.Log("Could not locate a BBColorPicker object. You have to have exactly one BBColorPicker in the scene.");
					return null;
				}
		
		    }
		
		    return sharedInstance;
		}
	}
	
	public static Color randomPrimaryColor()
	{
		// Random.Range with int arguments excludes the upper bound, so any index from 0 to Count -
		// 1 can come back; an empty list leaves no valid index.
		return instance.primaryColors[Random.Range(0,instance.primaryColors.Count)];
	}
	
	public static Color randomSecondaryColor()
	{
		return instance.secondaryColors[Random.Range(0,instance.secondaryColors.Count)];
	}
	
	/// <summary>
	/// Primary colors load before secondary; both write into colorsByName, so a name in both lists
	/// ends with the secondary entry's color.
	/// </summary>
	void bootstrap ()
	{
		loadPrimaryColors();
		loadSecondaryColors();
	}
	
	
	void loadPrimaryColors()
	{
		addPrimaryColorWithString("White 1.0,1.0,1.0");
		addPrimaryColorWithString("Red 1.0,0.0,0.0");
		addPrimaryColorWithString("Tangerine 1.0,0.501961,0.0");

		addPrimaryColorWithString("Yellow 1.0,1.0,0.0");
		addPrimaryColorWithString("Green 0.0,1.0,0.0");
		addPrimaryColorWithString("Blueberry 0.0,0.0,1.0");

		addPrimaryColorWithString("Magenta 1.0,0.0,1.0");
		addPrimaryColorWithString("Plum 0.501961,0.0,0.501961");
		addPrimaryColorWithString("Iron 0.298039,0.298039,0.298039");
		
		addPrimaryColorWithString("Cantaloupe 1.0,0.80,0.40");
		addPrimaryColorWithString("Honeydew 0.80,1.0,0.40");
		addPrimaryColorWithString("Spindrift 0.40,1.0,0.80");
		
		addPrimaryColorWithString("Sky 0.40,0.80,1.0");
		addPrimaryColorWithString("DarkRed 0.501961,0.0,0.0");
		addPrimaryColorWithString("Lavender 0.80,0.40,1.0");
		
		addPrimaryColorWithString("Carnation 1.0,0.435294,0.811765");
		addPrimaryColorWithString("Salmon 1.0,0.40,0.40");
		addPrimaryColorWithString("Banana 1.0,1.0,0.40");
		
		addPrimaryColorWithString("Flora 0.40,1.0,0.40");
		addPrimaryColorWithString("Ice 0.40,1.0,1.0");
		addPrimaryColorWithString("Orchid 0.40,0.40,1.0");
		
		addPrimaryColorWithString("Bubblegum 1.0,0.40,1.0");
		addPrimaryColorWithString("Mercury 0.901961,0.901961,0.901961");
		addPrimaryColorWithString("Lime 0.501961,1.0,0.0");

		
		addPrimaryColorWithString("Strawberry 1.0,0.0,0.501961");		
		addPrimaryColorWithString("Aqua 0.0,0.501961,1.0");
		addPrimaryColorWithString("Grape 0.501961,0.0,1.0");
		
		addPrimaryColorWithString("Tungsten 0.20,0.20,0.20");
		addPrimaryColorWithString("Nickel 0.501961,0.501961,0.501961");
		addPrimaryColorWithString("Magnesium 0.701961,0.701961,0.701961");
		
		addPrimaryColorWithString("Mocha 0.501961,0.250980,0.0");
		addPrimaryColorWithString("Turquoise 0.0,1.0,1.0");
		addPrimaryColorWithString("Eggplant 0.250980,0.0,0.501961");
		
		addPrimaryColorWithString("Fern 0.250980,0.501961,0.0");
		addPrimaryColorWithString("Moss 0.0,0.501961,0.250980");
		addPrimaryColorWithString("Ocean 0.0,0.250980,0.501961");
		
		addPrimaryColorWithString("Maroon 0.501961,0.0,0.250980");
		addPrimaryColorWithString("Asparagus 0.501961,0.501961,0.0");
		addPrimaryColorWithString("Teal 0.0,0.501961,0.501961");
		
		addPrimaryColorWithString("Clover 0.0,0.501961,0.0");
		
		addPrimaryColorWithString("Bubblegum 1.0,0.40,1.0");
		addPrimaryColorWithString("SeaFoam 0.0,1.0,0.501961");

		addPrimaryColorWithString("dark 0.10,0.10,0.10");
		addPrimaryColorWithString("medium 0.501961,0.501961,0.501961");
		addPrimaryColorWithString("light 0.901961,0.901961,0.901961");
		

	}

	void loadSecondaryColors()
	{
		addSecondaryColorWithString("DarkRed 0.501961,0.0,0.0");
		addSecondaryColorWithString("Red 1.0,0.0,0.0");
		addSecondaryColorWithString("Yellow 1.0,1.0,0.0");
		
		addSecondaryColorWithString("Cantaloupe 1.0,0.80,0.40");
		addSecondaryColorWithString("Honeydew 0.80,1.0,0.40");
		addSecondaryColorWithString("Spindrift 0.40,1.0,0.80");
		
		addSecondaryColorWithString("Sky 0.40,0.80,1.0");
		addSecondaryColorWithString("Lavender 0.80,0.40,1.0");
		addSecondaryColorWithString("Carnation 1.0,0.435294,0.811765");
		
		addSecondaryColorWithString("Salmon 1.0,0.40,0.40");
		addSecondaryColorWithString("Banana 1.0,1.0,0.40");
		addSecondaryColorWithString("Flora 0.40,1.0,0.40");
		
		addSecondaryColorWithString("Ice 0.40,1.0,1.0");
		addSecondaryColorWithString("Orchid 0.40,0.40,1.0");
		addSecondaryColorWithString("Bubblegum 1.0,0.40,1.0");
		
		addSecondaryColorWithString("Mercury 0.901961,0.901961,0.901961");
		addSecondaryColorWithString("Tangerine 1.0,0.501961,0.0");
		addSecondaryColorWithString("Lime 0.501961,1.0,0.0");

		addSecondaryColorWithString("SeaFoam 0.0,1.0,0.501961");		
		addSecondaryColorWithString("Aqua 0.0,0.501961,1.0");
		addSecondaryColorWithString("Grape 0.501961,0.0,1.0");
		
		addSecondaryColorWithString("Strawberry 1.0,0.0,0.501961");		
		addSecondaryColorWithString("Tungsten 0.20,0.20,0.20");
		addSecondaryColorWithString("Silver 0.80,0.80,0.80");
		
		addSecondaryColorWithString("Turquoise 0.0,1.0,1.0");
		addSecondaryColorWithString("Blueberry 0.0,0.0,1.0");
		addSecondaryColorWithString("Magenta 1.0,0.0,1.0");
		
		addSecondaryColorWithString("Iron 0.298039,0.298039,0.298039");
		addSecondaryColorWithString("Magnesium 0.701961,0.701961,0.701961");
		addSecondaryColorWithString("Mocha 0.501961,0.250980,0.0");
		
		addSecondaryColorWithString("Fern 0.250980,0.501961,0.0");
		addSecondaryColorWithString("Moss 0.0,0.501961,0.250980");
		addSecondaryColorWithString("Ocean 0.0,0.250980,0.501961");
		
		addSecondaryColorWithString("Eggplant 0.250980,0.0,0.501961");
		addSecondaryColorWithString("Maroon 0.501961,0.0,0.250980");
		addSecondaryColorWithString("Steel 0.40,0.40,0.40");
		
		addSecondaryColorWithString("Aluminum 0.60,0.60,0.60");
		addSecondaryColorWithString("Asparagus 0.501961,0.501961,0.0");
		addSecondaryColorWithString("Clover 0.0,0.501961,0.0");
		
		addSecondaryColorWithString("Teal 0.0,0.501961,0.501961");
		addSecondaryColorWithString("Plum 0.501961,0.0,0.501961");
		addSecondaryColorWithString("Tin 0.498039,0.498039,0.498039");
		
		addSecondaryColorWithString("Nickel 0.501961,0.501961,0.501961");		
	}
	
	public static Color primary(int index)
	{
		// Wraps by repeated subtraction: with 10 colors, index 23 becomes 13 and then 3. The list
		// must not be empty, since with Count zero the loop never ends, and a negative index is
		// not wrapped.
		while(index >= instance.primaryColors.Count)
		{
			index -= instance.primaryColors.Count;
		}

		return instance.primaryColors[index];	
	}
	
	public static Color secondary(int index)
	{
		// Same wrapping as primary, over secondaryColors.
		while(index >= instance.secondaryColors.Count)
		{
			index -= instance.secondaryColors.Count;
		}

		return instance.secondaryColors[index];	
	}
	
	public void addPrimaryColorWithString(string colorString)
	{        
        // colorWithString runs twice, once for the list and once for the dictionary; both parse
        // the same string, so the two hold equal colors.
        primaryColors.Add(colorWithString(colorString));
		colorsByName[nameFromString(colorString)] = colorWithString(colorString);
	}
	
	public void addSecondaryColorWithString(string colorString)
	{        
        secondaryColors.Add(colorWithString(colorString));
		colorsByName[nameFromString(colorString)] = colorWithString(colorString);
	}
	
	
	public string nameFromString(string colorString)
	{
        // " "[0] is the space character, so "Red 1.0,0.0,0.0" yields "red"; a string without a
        // space yields the whole string lowercased.
        string[] comps = colorString.Split (" "[0]);
        return comps[0].ToLower();		
	}
	
	/// <summary>
	/// A bare name already in colorsByName, in any case such as "RED", returns its stored color.
	/// Otherwise the second space-separated part is split on commas, and its first three parts
	/// become red, green and blue with alpha 1. Example: "Red 1.0,0.0,0.0" gives (1, 0, 0, 1).
	/// Null, no space or fewer than three components return white.
	/// </summary>
	public Color colorWithString(string colorString)
	{
		if(colorString != null && colorsByName.ContainsKey(colorString.ToLower()))
		{
			return colorsByName[colorString.ToLower()];
		}
		
		Color theColor = Color.white;
        if(colorString == null)
            return theColor;
            
        string[] parts = colorString.Split (" "[0]);       
        if(parts.Length < 2)
            return theColor;
            
        string[] comps = parts[1].Split(","[0]);
        if(comps.Length < 3)
            return theColor;
            
        // Parsing each component is left to BBConfigManager.parseFloat.
        theColor.r = BBConfigManager.parseFloat(comps[0]);
        theColor.g = BBConfigManager.parseFloat(comps[1]);
        theColor.b = BBConfigManager.parseFloat(comps[2]);
        theColor.a = 1.0f;            
        return theColor;
	}
}
