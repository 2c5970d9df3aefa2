using UnityEngine;

// The debug console: logs each line.
public static class ConsoleText {
	
	/// <summary>
	/// Only forwards to the Unity log.
	/// </summary>
	public static void Log(string line){
		Debug.Log(line);
	}
}
