using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;

// Number parsing from table values, document files, and small string parsers.
public static class BBSystemHelper {
	
	// string, double, int, bool or null (0)
	public static int intFromHashObject(object value){
		return (int)doubleFromHashObject(value);
	}
	
	public static float floatFromHashObject(object value){
		return (float)doubleFromHashObject(value);
	}
	
	static double doubleFromHashObject(object value){
		double result = 0;
		if(value is string) double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
		else if(value is IConvertible) try { result = Convert.ToDouble(value, CultureInfo.InvariantCulture); } catch(Exception) {}
		return result;
	}
	
	// no trailing "/"
	public static string documentsDirectory(){
		string path = Application.persistentDataPath.TrimEnd('/');
		Directory.CreateDirectory(path);
		return path;
	}
	
	public static string documentFilePath(string fileName){
		return documentsDirectory() + "/" + fileName;
	}
	
	public static void saveStringToFile(string content, string path){
		File.WriteAllText(path, content);
	}
	
	// null when there is no such file
	public static string stringWithContentsOfFile(string path){
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}
	
	// atomically: write a temporary file, then move it into place
	public static void writeDataToFile(string path, byte[] data, bool atomically){
		File.WriteAllBytes(atomically ? path + ".tmp" : path, data);
		if(atomically) File.Move(path + ".tmp", path, true);
	}
	
	// Plain zips only: System.IO.Compression cannot decrypt, so the password is not applied
	// (an encrypted archive fails to extract and gives no files). Returns the extracted paths.
	public static List<string> extractZipFile(string zipPath, string password, string destinationDirectory){
		List<string> files = new List<string>();
		string root = Path.GetFullPath(destinationDirectory) + Path.DirectorySeparatorChar;
		try {
			using(ZipArchive zip = ZipFile.OpenRead(zipPath)){
				foreach(ZipArchiveEntry entry in zip.Entries){
					string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
					if(entry.Name.Length == 0 || !target.StartsWith(root, StringComparison.Ordinal)) continue;
					Directory.CreateDirectory(Path.GetDirectoryName(target));
					entry.ExtractToFile(target, true);
					files.Add(target);
				}
			}
		} catch(Exception e) {
			Debug.Log("could not unzip " + zipPath + ": " + e.Message);
		}
		return files;
	}
	
	public static List<string> allFilesInDocumentDirectory(){
		List<string> files = new List<string>(Directory.GetFiles(documentsDirectory()));
		files.Sort(StringComparer.Ordinal);
		return files;
	}
	
	public static string lastPathComponent(string path){
		return Path.GetFileName(path);
	}
	
	public static void removeFileAtPath(string path){
		if(File.Exists(path)) File.Delete(path);
	}
	
	// "w,h" or "{w,h}"
	public static Vector2 vector2FromString(string text){
		return BBConfigManager.vector3FromString(text);
	}
	
	// "fill..." fills the screen; anything else fits it
	public static BBImageScaleMode scaleModeFromString(string text){
		return text != null && text.Trim().ToLower().StartsWith("fill", StringComparison.Ordinal) ? BBImageScaleMode.FILLSCREEN : BBImageScaleMode.FITSCREEN;
	}
	
	// left, right, center or justify, in any case; anything else is LEFT
	public static BBTextAlignment textAlignmentWithString(string text){
		BBTextAlignment alignment;
		return Enum.TryParse(text, true, out alignment) ? alignment : BBTextAlignment.LEFT;
	}
	
	public static void debugBBHashTable(BBHashTable table){
		Debug.Log(BBJSONParser.JsonEncode(table));
	}
	
	// The desktop and console builds do not rotate; the lock is kept as the preference BBUIScreenLock reads.
	public static void lockOrientation(bool locked){
		PlayerPrefs.SetInt("BBScreenOrientationIsLocked", locked ? 1 : 0);
	}
}
