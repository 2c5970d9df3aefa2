/*
 * Answers typed config look-ups from two BBConfigurationSet layers. objectForKey checks the
 * temporary set first and falls back to the game set, and each typed getter reads through it.
 * Command-line entries load into the game set on Awake, and book entries arrive through
 * addGameConfigEntries. The temporary set can be dropped at once with resetTempConfig. Static
 * helpers parse colours, floats and vectors with the invariant culture, and a colour name given
 * with components is remembered for later look-ups by name alone.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

// Typed config look-ups: temporary entries over game entries (book engineConfig, command line); keys in any case.
public class BBConfigManager : MonoBehaviour {
	
	public bool cheatsOn;
	public string externalFileCode = string.Empty;
	public BuildTimeConfig buildTimeConfigScript;
	
	BBConfigurationSet gameConfig = new BBConfigurationSet();
	BBConfigurationSet tempConfig = new BBConfigurationSet();
	
	/// <summary>
	/// Static and shared by all callers; it starts with black and gray and grows each time
	/// colorWithString reads a named colour with components.
	/// </summary>
	static Dictionary<string, Color> colorsByName = new Dictionary<string, Color>{ { "black", Color.black }, { "gray", Color.gray } };
	
	// SINGLETON -----------------------
	private static BBConfigManager sharedInstance = null;
	public static BBConfigManager instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBConfigManager)) as BBConfigManager;
			}
			return sharedInstance;
		}
	}
	// END SINGLETON -------------------
	
	void Awake(){
		loadCommandLineConfigs();
	}
	
	public object objectForKey(string key){
		if(key == null) return null;
		object value = tempConfig.configForKey(key);
		// A temporary entry hides a game entry with the same key, and removing it brings the game
		// value back.
		return value != null ? value : gameConfig.configForKey(key);
	}
	
	public string stringForKey(string key){
		object value = objectForKey(key);
		// The invariant culture turns a stored 0.5 into "0.5" on any device locale.
		return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
	}
	
	public int intForKey(string key){
		return BBSystemHelper.intFromHashObject(objectForKey(key));
	}
	
	public float floatForKey(string key){
		return BBSystemHelper.floatFromHashObject(objectForKey(key));
	}
	
	public bool boolForKey(string key){
		string value = stringForKey(key);
		if(value == null) return false;
		value = value.Trim().ToLower();
		// After trimming and lower-casing, "Yes " gives true, while "on", "2" or a missing key
		// give false.
		return value == "1" || value == "yes" || value == "true";
	}
	
	public Color colorForKey(string key){
		return colorWithString(stringForKey(key));
	}
	
	// "top,right,bottom,left"
	public BBBlockPadding paddingForKey(string key){
		BBBlockPadding padding = new BBBlockPadding();
		string value = stringForKey(key);
		string[] parts = value == null ? new string[0] : value.Split(',');
		// Any count but four parts leaves all sides 0, so "10,20" gives no padding; an unparseable
		// part gives 0 for that side.
		if(parts.Length == 4){
			padding.top = parseFloat(parts[0]);
			padding.right = parseFloat(parts[1]);
			padding.bottom = parseFloat(parts[2]);
			padding.left = parseFloat(parts[3]);
		}
		return padding;
	}
	
	// a JSON array, or a comma-separated string with each item trimmed; never null
	public string[] stringArrayForKey(string key){
		IList list = objectForKey(key) as IList;
		if(list != null){
			string[] items = new string[list.Count];
			for(int i = 0; i < items.Length; i++) items[i] = Convert.ToString(list[i], CultureInfo.InvariantCulture);
			return items;
		}
		string value = stringForKey(key);
		// A blank value gives an empty array rather than one empty item.
		if(value == null || value.Trim().Length == 0) return new string[0];
		string[] parts = value.Split(',');
		for(int i = 0; i < parts.Length; i++) parts[i] = parts[i].Trim();
		return parts;
	}
	
	// the full (lower-cased) keys, sorted
	public List<string> allKeysThatStartWith(string prefix){
		prefix = prefix.ToLower();
		List<string> keys = new List<string>();
		foreach(BBConfigurationSet set in new BBConfigurationSet[]{ tempConfig, gameConfig }){
			foreach(string key in set.configTable.Keys){
				// Temporary keys are gathered first and duplicates from the game set are skipped;
				// the final sort makes the order independent of the sets.
				if(key.StartsWith(prefix, StringComparison.Ordinal) && !keys.Contains(key)) keys.Add(key);
			}
		}
		keys.Sort(StringComparer.Ordinal);
		return keys;
	}
	
	public void addGameConfigEntries(BBHashTable entries){
		if(entries != null) gameConfig.addEntriesFromHashTable(entries);
	}
	
	public void addGameConfigEntryForKey(string value, string key){
		gameConfig.setConfigForKey(value, key);
	}
	
	public void addTempConfigValueForKey(string value, string key){
		tempConfig.setConfigForKey(value, key);
	}
	
	public void addTempConfigEntries(Dictionary<string, string> entries){
		tempConfig.addEntriesFromDictionary(entries);
	}
	
	public void removeTempConfigEntry(string key){
		tempConfig.removeConfigForKey(key);
	}
	
	public void resetTempConfig(){
		// A new set replaces the old one, so every temporary override is dropped and game values
		// show through again.
		tempConfig = new BBConfigurationSet();
	}
	
	// each "-config key=value" pair on the command line becomes a game entry
	public void loadCommandLineConfigs(){
		string[] args = BuildTimeConfig.args;
		// Stopping one short of the end ignores a trailing "-config" with no pair after it.
		for(int i = 0; i + 1 < args.Length; i++){
			// split > 0 skips pairs without '=' and pairs with an empty name. For example,
			// "volume=0.5" stores "0.5" under "volume"; the name is trimmed but the value is not.
			int split = args[i] == "-config" ? args[i + 1].IndexOf('=') : -1;
			if(split > 0) gameConfig.setConfigForKey(args[i + 1].Substring(split + 1), args[i + 1].Substring(0, split).Trim());
		}
	}
	
	// "name r,g,b" with 0..1 floats (the name is kept), or a name met before; null or unknown gives white
	public static Color colorWithString(string colorString){
		if(colorString == null) return Color.white;
		string[] parts = colorString.Trim().Split(' ');
		string name = parts[0].ToLower();
		// A single word can only name a known colour; an unknown word gives white.
		if(parts.Length < 2) return colorsByName.ContainsKey(name) ? colorsByName[name] : Color.white;
		string[] comps = parts[1].Split(',');
		if(comps.Length < 3) return Color.white;
		// Components run 0 to 1, and alpha is 1. For example, "sky 0.5,0.7,1" returns that colour
		// and stores it, so a later "sky" alone gives the same colour.
		Color theColor = new Color(parseFloat(comps[0]), parseFloat(comps[1]), parseFloat(comps[2]));
		colorsByName[name] = theColor;
		return theColor;
	}
	
	// "<prefix> <kind> <suffix>", or "default <kind> <suffix>" when only that one is set
	public static string configKeyWithPreset(string prefix, string kind, string suffix){
		string key = prefix + " " + kind + " " + suffix;
		string fallback = "default " + kind + " " + suffix;
		// The default key is chosen only when the manager exists, the specific key is unset and
		// the default is set; otherwise the specific key is returned even if unset.
		if(instance != null && instance.objectForKey(key) == null && instance.objectForKey(fallback) != null) return fallback;
		return key;
	}
	
	public static float parseFloat(string text){
		float value;
		// A failed parse leaves value at 0, so bad text reads as 0.
		float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		return value;
	}
	
	// "x,y,z"
	public static Vector3 vector3FromString(string text){
		// Braces and spaces are trimmed and missing components are 0, so "{1,2}" gives (1, 2, 0).
		string[] comps = text == null ? new string[0] : text.Trim('{', '}', ' ').Split(',');
		return new Vector3(comps.Length > 0 ? parseFloat(comps[0]) : 0f, comps.Length > 1 ? parseFloat(comps[1]) : 0f, comps.Length > 2 ? parseFloat(comps[2]) : 0f);
	}
	
	// set by the config "platformdesktop"
	public static bool isDesktop(){
		// The value goes through number parsing, so "yes" reads as 0 and gives false, while "1"
		// gives true.
		return instance != null && instance.intForKey("platformdesktop") > 0;
	}
}
