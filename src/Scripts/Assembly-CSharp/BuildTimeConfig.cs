using UnityEngine;
using System;

// Flags given on the command line, e.g. -doNotLoadMouse, -gamepadActive, -demoMode.
public class BuildTimeConfig : MonoBehaviour {
	
	public static string[] args = Environment.GetCommandLineArgs();
	
	void Awake(){
		if(BBConfigManager.instance != null){
			BBConfigManager.instance.buildTimeConfigScript = this;
		}
	}
	
	public static string stringWithFlag(string flag){
		return Array.IndexOf(args, flag) >= 0 ? "YES" : "NO";
	}
	
	public bool argBoolForFlag(string flag, bool defaultValue){
		return Array.IndexOf(args, flag) >= 0 || defaultValue;
	}
}
