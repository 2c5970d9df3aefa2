/*
 * A component whose static handleCommand takes a raw string and performs no action.
 */
using UnityEngine;

        
public class BBGameEngineCommand : MonoBehaviour 
{
	public BBGameEngineCommand ()
	{
	}
	
	
	public static void handleCommand(string raw)
	{
		
	}

	
}
