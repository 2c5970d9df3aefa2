using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;

// Unzips on a worker thread; completions run in Update on the main thread.
// Creates its own object when the scene has none.
public class BBZipHelper : MonoBehaviour {

	private List<Action> finished = new List<Action>();

	private static BBZipHelper sharedInstance = null;
	public static BBZipHelper instance{
		get{
			if(sharedInstance == null){
				sharedInstance = FindObjectOfType(typeof(BBZipHelper)) as BBZipHelper;
				if(sharedInstance == null){
					GameObject holder = new GameObject("BBZipHelper");
					DontDestroyOnLoad(holder);
					sharedInstance = holder.AddComponent<BBZipHelper>();
				}
			}
			return sharedInstance;
		}
	}

	// completion gets the path of the first file in the zip, written beside destinationPath
	// (it does not exist if unzipping failed). The password is not applied: plain zips only.
	public void decompressBytes(byte[] zip, string password, Action<string> completion, string destinationPath){
		string unzippedPath = destinationPath + ".unzipped";
		ThreadPool.QueueUserWorkItem(delegate {
			try {
				using(ZipArchive archive = new ZipArchive(new MemoryStream(zip), ZipArchiveMode.Read)){
					foreach(ZipArchiveEntry entry in archive.Entries){
						if(entry.Name.Length > 0){
							entry.ExtractToFile(unzippedPath, true);
							break;
						}
					}
				}
			} catch(Exception e) {
				Debug.Log("could not unzip " + destinationPath + ": " + e.Message);
				if(File.Exists(unzippedPath)) File.Delete(unzippedPath);
			}
			lock(finished){
				finished.Add(delegate { if(completion != null) completion(unzippedPath); });
			}
		});
	}

	void Update(){
		List<Action> ready;
		lock(finished){
			ready = new List<Action>(finished);
			finished.Clear();
		}
		foreach(Action action in ready){
			action();
		}
	}
}
