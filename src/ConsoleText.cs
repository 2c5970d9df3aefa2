using UnityEngine;
using System.Collections.Generic;

// The on-screen debug console: keeps the last lines for display and logs each one.
public static class ConsoleText {
	
	public static List<string> lines = new List<string>();
	
	public static void Log(string line){
		lines.Add(line);
		if(lines.Count > 20) lines.RemoveAt(0);
		Debug.Log(line);
	}
}
