/*
 * Checks a remote manifest for each configured book and, when it names a newer version than the
 * one saved, downloads the book file into the documents directory. bootstrap either posts
 * BBCloudDownloadDidComplete after a short delay (no network, or the build flag is set) or calls
 * startDownloads. startDownloads registers each book for the current language in
 * setsBeingProcessed and requests its manifest. Manifest and book callbacks arrive through
 * BBDownloader, and every path for a book ends in finishedProcessing. When the set empties,
 * processingComplete clears the book cache if any book changed and posts the completion
 * notifications.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class CloudConfigSet
{
	/// <summary>
	/// bookID also names the remote folder, and the segment after its last '.' may be a language
	/// code. baseVersion is the version a manifest must exceed before a download is made. manifest
	/// and the two filenames are filled in when a download starts.
	/// </summary>
	public string bookID;
	public int baseVersion = 0;
	public string manifest;
	public string manifestFilename;
	public string bookFilename;
}

public class BBCloudDownload : MonoBehaviour
{
	public string configURL = "http://bookstore.example/config/belreLinStoreConfig.json";
	public string bookURL = "http://bookstore.example/books/";

	public CloudConfigSet[] bookConfigSets = null;
	
	public bool usesZippedFiles = false;
	public bool usesFlattenedFiles = false;
	public GameObject progressObject = null;
	public GameObject progressBar = null;
	public GameObject bigBlackThing = null;
	public bool unzipInBackground = false;
	public UILabel statusLabel = null;
	public Vector3 panelPosition = Vector3.zero;
	public float completionProgress = 0.0f;
	private bool isAlreadyLoading = false;
	
	/// <summary>
	/// Book IDs whose manifest or book request has not finished; this list is the outstanding-work
	/// count that decides when processing is complete.
	/// </summary>
	public List<string> setsBeingProcessed = new List<string>();

	/// <summary>
	/// Books whose new file and manifest were both saved; a non-empty list makes processingComplete
	/// clear the book cache.
	/// </summary>
	public List<string> setsThatChanged = new List<string>();
	
	/// <summary>
	/// Makes BBCloudDownloadDidBegin post only for the first book that needs downloading.
	/// </summary>
	private bool firstDownload = true;
	public bool showCloudDebugs = false;
	
	private void bootstrap()
	{
		if( this.statusLabel != null )
		{
			this.statusLabel.text = string.Empty;
		}
		if( this.isAlreadyLoading == true )
		{
			return;
		}
	
		Debug.Log( "boot: start cloud download" );
		BBNotificationServer.instance.postNotification( "StartupDidBeginNewStep" );
		
		// Each early exit still posts BBCloudDownloadDidComplete after a short delay, so startup
		// listeners move on without any download.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			BBAnimationHelper.playAfterDelay( this , 0.5f , delegate {
				BBNotificationServer.instance.postNotification("BBCloudDownloadDidComplete");
			});
			return;
		}
		
		if( BuildTimeConfig.stringWithFlag("-doNotLoadMouse") == "YES" )
		{
			BBAnimationHelper.playAfterDelay( this , 0.5f , delegate {
				BBNotificationServer.instance.postNotification("BBCloudDownloadDidComplete");
			});
			return;
		}
		
		if( CloudController.instance.internetIsAvailable == false )
		{
			BBAnimationHelper.playAfterDelay( this , 0.25f , delegate {
				BBNotificationServer.instance.postNotification( "BBCloudDownloadDidComplete" );
			});
			
			return;
		}
		if( this.showCloudDebugs == true ) Debug.Log( "START CLOUD DOWNLOAD CHECK" );
		this.startDownloads();
		this.startProgress();
	}
	
	private void downloadManifestForConfigSet( CloudConfigSet configSet )
	{
		// The tick count makes every request URL unique, so a cached copy of the manifest is not
		// served. The book ID is passed as the download ID and comes back to the callbacks as
		// their first argument.
		string url = this.manifestURL( configSet ) + "?p=" + System.DateTime.UtcNow.Ticks;
		
		BBDownloader.download( this , url , delegate(string downloadID,WWW www)
		{
			this.downloadManifestSucess( downloadID , www );
		} , delegate(string downloadID,string errorContent){
			this.downloadManifestError( downloadID , errorContent );
		}
		, configSet.bookID );
	}
	
	private CloudConfigSet configSetWithID( string bookID )
	{
		for( int i=0; i<this.bookConfigSets.Length; i++ )
		{
			if( this.bookConfigSets[i].bookID == bookID )
			{
				return this.bookConfigSets[ i ];
			}
		}
		return null;
	}
	
	public void downloadManifestError( string downloadID , string error )
	{
		Debug.Log( "ERROR!!! " + downloadID + " " + error );
		this.finishedProcessing( downloadID );
	}
	
	public void downloadManifestSucess( string bookID , WWW www )
	{
		// Both outcomes of the book request go to handlers that end with finishedProcessing for
		// this book.
		System.Action<string,string> failure = delegate(string downloadID,string errorContent){
			this.downloadJSONError(downloadID,errorContent);
		};
		System.Action<string,WWW> success = delegate(string downloadID,WWW wwwObj){
			this.downloadJSONSucess( downloadID , wwwObj );
		};
		if( this.showCloudDebugs == true )Debug.Log( "Loaded manifest for book: " + bookID + " ->" + www.text );

		CloudConfigSet configSet = this.configSetWithID( bookID );
		if( configSet == null )
		{
			failure.Invoke( bookID , "cannot find config set for: " + bookID );
			return;
		}
		
		if( this.needToLoadBookWithManifest( www.text , configSet ) == true )
		{
			if(this.firstDownload == true)
			{
				BBNotificationServer.instance.postNotification( "BBCloudDownloadDidBegin" );
			}
			this.firstDownload = false;
			// The manifest text doubles as the remote file name: the book is fetched from
			// bookURL/bookID/manifest, with .zip appended for zipped files. The flattened URL
			// replaces the whole address, so it wins when both flags are set.
			configSet.manifest = www.text;
			
			configSet.manifestFilename = this.fileNameForSet( configSet , "_manifest.txt" );
			configSet.bookFilename = this.fileNameForSet( configSet , "_external.txt" );
			string url = this.bookURL + configSet.bookID + "/" + configSet.manifest;
			if( this.usesZippedFiles == true )
			{
				url += ".zip";
			}
			if( this.usesFlattenedFiles == true )
			{
				url = this.bookURL + configSet.bookID + "/" + configSet.manifest + ".flat";
			}
			
			BBDownloader.download( this , url , success , failure , bookID );
		}
		else
		{
			this.finishedProcessing( bookID );
		}
	}
	
	public void downloadJSONError( string downloadID , string error )
	{
		Debug.Log( "CANNOT DOWNLOAD JSON! ERROR!!! " + downloadID + " " + error );
		this.finishedProcessing( downloadID );
	}
	
	public void downloadJSONSucess( string downloadID , WWW www )
	{
		CloudConfigSet configSet = this.configSetWithID( downloadID );
		
		// The manifest is written only after the book file is in place. If a download or unzip
		// fails, the old manifest stays, so needToLoadBookWithManifest sees a mismatch and
		// downloads again on a later run.
		System.Action complete = delegate{
			if(this.showCloudDebugs == true )Debug.Log( "bookfile saved: " + downloadID );
			BBSystemHelper.saveStringToFile( configSet.manifest , configSet.manifestFilename );
			//now that the book is saved off, add to massive animation queue
			this.setsThatChanged.Add( downloadID );
			if(this.showCloudDebugs == true )Debug.Log( "manifest saved: " + downloadID );
			this.finishedProcessing( downloadID );	
		};
		
		if(this.showCloudDebugs == true )Debug.Log( "Successfully downloaded main file:" + downloadID );
		if( this.usesZippedFiles == true )
		{
			if(this.unzipInBackground == true)
			{
				this.backgroundDecompress( www.bytes , configSet.bookFilename , downloadID , complete );
				return;
			}
			else
			{
				if(this.showCloudDebugs == true )Debug.Log( "need to unzip book file: " + downloadID );
				// The zip is written next to the target and extracted into the documents
				// directory. Its first extracted file then replaces any old bookFilename, and the
				// zip is deleted either way.
				BBSystemHelper.writeDataToFile( configSet.bookFilename + ".zip" , www.bytes , false );
				List<string> unzippedFiles = BBSystemHelper.extractZipFile( configSet.bookFilename + ".zip" , "ZIP_PASSWORD_PLACEHOLDER" , BBSystemHelper.documentsDirectory() );
			
				if( unzippedFiles.Count > 0 )
				{
					if( File.Exists( configSet.bookFilename ) )
					{
						File.Delete( configSet.bookFilename );
					}
				
					File.Move( unzippedFiles[0] , configSet.bookFilename );
				}
			
				File.Delete( configSet.bookFilename + ".zip" );
				// When nothing was extracted, the book finishes without saving its manifest and
				// without counting as changed.
				if( unzippedFiles.Count == 0 )
				{
					this.finishedProcessing( downloadID );
					return;
				}
				
				if(this.showCloudDebugs == true )Debug.Log( "unzip finished. " + downloadID );
			}
		}
		else
		{
			BBSystemHelper.saveStringToFile( www.text , configSet.bookFilename );
		}
		
		complete();
	}
	
	/// <summary>
	/// BBZipHelper reports the path of the decompressed file. If that file exists, it replaces
	/// destinationPath and completion runs; otherwise the book finishes without completion, as in
	/// the foreground failure case.
	/// </summary>
	public void backgroundDecompress( byte[] bytes , string destinationPath , string downloadID , System.Action completion )
	{
		if(this.showCloudDebugs == true )Debug.Log( "unzip book file in background thread: " + downloadID );
		System.Action<string> backgroundCompletion = delegate(string theFile)
		{
			if( System.IO.File.Exists( theFile ) )
			{
				if(this.showCloudDebugs == true )Debug.Log( "unzip finished. " + downloadID );
				if( System.IO.File.Exists( destinationPath ) )
				{
					System.IO.File.Delete( destinationPath );
				}
				System.IO.File.Move( theFile , destinationPath );
			}
			else
			{
				if(this.showCloudDebugs == true )Debug.Log( "unzip failed for: " + downloadID );
				this.finishedProcessing( downloadID );
				return;
			}
			if( completion != null )
			{
				completion.Invoke();
			}
		};
		BBZipHelper.instance.decompressBytes( bytes , "ZIP_PASSWORD_PLACEHOLDER" , backgroundCompletion , destinationPath );
	}
	
	/// <summary>
	/// Duplicate IDs are ignored, so a book counts once however often it is started.
	/// </summary>
	private void startProcessing( string bookID )
	{
		if(this.showCloudDebugs == true )Debug.Log( "start processing book:" + bookID );
		if(this.setsBeingProcessed.Contains( bookID ) == true)
		{
			return;
		}
		this.setsBeingProcessed.Add( bookID );	
	}
	
	/// <summary>
	/// IDs not in the set are ignored, so a second finish for the same book, or a failure for an
	/// unknown ID, cannot trigger processingComplete again.
	/// </summary>
	private void finishedProcessing( string bookID )
	{
		if( this.setsBeingProcessed.Contains( bookID ) == false )
		{
			return;
		}
		if(this.showCloudDebugs == true )Debug.Log( "finish processing book:" + bookID );
		this.setsBeingProcessed.Remove( bookID );
		
		if( setsBeingProcessed.Count == 0 )
		{
			this.processingComplete();
		}
	}
	
	private void processingComplete()
	{
		if(this.showCloudDebugs == true )Debug.Log( "PROCESSING COMPLETE!!!" );
		if( this.setsThatChanged.Count > 0 )
		{
			if(this.showCloudDebugs == true )Debug.Log ( "Loaded new book, so clear the cache" );
			BBBookController.clearCache();
		}
		
		Debug.Log( "boot: cloud download finished");
		BBNotificationServer.instance.postNotification( "StartupDidBeginNewStep" );
		BBNotificationServer.instance.postNotification( "BBCloudDownloadDidComplete" );
	}
	
	private void startProgress()
	{
	}
	
	
	/// <summary>
	/// The language comes from player prefs and defaults to en. The segment after the last '.' of
	/// each book ID selects the books. In English, any ID ending in a two-letter segment is
	/// skipped; otherwise only IDs whose segment equals the language are kept. For example, with
	/// fr, book.fr loads and book.en does not; with en, book.main loads and book.fr does not.
	/// </summary>
	private void startDownloads()
	{
		string language = PlayerPrefs.GetString( "au.com.privivel.language" , "en" );
		if(this.showCloudDebugs == true )Debug.Log( "language >" + language + "<");
		for( int i=0; i<this.bookConfigSets.Length; i++ )
		{
			string[] split = this.bookConfigSets[ i ].bookID.Split( "."[0] );
			if( language == "en" )
			{
				if( split[ split.Length-1 ].Length == 2 )
				{
					continue;
				}
			}
			else
			{
				if( split[ split.Length-1 ] != language )
				{
					continue;
				}
			}
			// The book is registered before its request is issued, so any callback for it finds it
			// in setsBeingProcessed.
			this.startProcessing(this.bookConfigSets[i].bookID);
			this.downloadManifestForConfigSet( this.bookConfigSets[i] );
		}
		// With no books for this language, completion is reported at once so startup still
		// advances.
		if( this.setsBeingProcessed.Count == 0 )
		{
			this.processingComplete();
		}
	}

	/// <summary>
	/// The text before the first underscore of the manifest is turned into the version number by
	/// BBSystemHelper.intFromHashObject.
	/// </summary>
	public int versionWithManifest( string manifest )
	{
		string[] splitManifest = manifest.Split( "_"[0] );
		return BBSystemHelper.intFromHashObject( splitManifest[0] );
	}

	/// <summary>
	/// A download is needed only when the fetched manifest differs from the saved one and its
	/// version is above baseVersion. With baseVersion 3, a manifest of version 3 is skipped and one
	/// of version 4 is loaded.
	/// </summary>
	public bool needToLoadBookWithManifest( string manifest , CloudConfigSet configSet )
	{
		string manifestPath = this.fileNameForSet( configSet , "_manifest.txt" );

		string contents = BBSystemHelper.stringWithContentsOfFile( manifestPath );
		if( contents == manifest )
		{
			if(this.showCloudDebugs == true )Debug.Log( "manifest matches, no need to download." + manifest );
			return false;
		}

		int checkVersion = this.versionWithManifest( manifest );
		int baseVersion = configSet.baseVersion;

		//if the version number is not newer, we don't need to re-download the book.
		if(this.showCloudDebugs == true )Debug.Log( "check manifest version number:" + checkVersion + "<->" + baseVersion );
		if(checkVersion <= baseVersion)
		{
			return false;
		}
		if(this.showCloudDebugs == true )Debug.Log ( "version mismatch, download required" );
		return true;
	}

	/// <summary>
	/// The local name uses the config value stored under the book ID when there is one, or the ID
	/// itself otherwise. It gets a language-and-underscore prefix when the language is not en, then
	/// externalFileCode and the suffix. For example, book X in fr with no config entry gives
	/// documents/fr_X followed by externalFileCode and the suffix.
	/// </summary>
	public string fileNameForSet( CloudConfigSet configSet , string suffix )
	{
	
		string bookCloudID = BBConfigManager.instance.stringForKey( configSet.bookID );
		if( bookCloudID == null || bookCloudID.Length == 0 )
		{
			bookCloudID = configSet.bookID;
		}
	

		string documentsDirectory = BBSystemHelper.documentsDirectory();
		string language = PlayerPrefs.GetString( "au.com.privivel.language" , "en" );
		if( language != "en" )
		{
			bookCloudID = language + "_" + bookCloudID;
		}	
		
		return documentsDirectory + "/" + bookCloudID + BBConfigManager.instance.externalFileCode + suffix;
	}
	
	public string manifestURL( CloudConfigSet configSet )
	{
		return this.bookURL + configSet.bookID + "/manifest.txt";
	}
	
	public void closeProgressBar()
	{
		this.progressBar.SetActive( false );
	}

	/// <summary>
	/// Shows a one-button popup whose button runs cancelUpdate, reveals the progress bar and
	/// overlay, and sets the status text with a starting count of 0.
	/// </summary>
	public void popupDownloadNotice()
	{
		BBUIPopupPanel.sharedPopupPanel.setPopupContents( BBConfigManager.instance.stringForKey( "update popup" ) );
		BBUIPopupPanel.sharedPopupPanel.buttonCount = 1;
		BBUIPopupPanel.sharedPopupPanel.setButtonLabel( 0 , BBConfigManager.instance.stringForKey( "update cancel" ) );
		BBUIPopupPanel.sharedPopupPanel.setButtonAction( 0 , delegate{
			this.cancelUpdate();
		});
		BBUIPopupPanel.sharedPopupPanel.showPopup();
		this.progressBar.SetActive( true );
		this.bigBlackThing.SetActive( true );
		this.statusLabel.text = BBConfigManager.instance.stringForKey( "update status" ) + "0";
	}
	
	public void cancelUpdate()
	{
		this.progressBar.SetActive( false );
		this.bigBlackThing.SetActive( false );
	}

	private void loadParseManifest()
	{
		CloudConfigSet configSet = this.mainBookSet();
		if(this.showCloudDebugs == true )Debug.Log( "found: " + configSet.bookID );
	}

	/// <summary>
	/// The first entry of bookConfigSets is treated as the main book, so the array must not be
	/// empty.
	/// </summary>
	private CloudConfigSet mainBookSet()
	{
		return this.bookConfigSets[0];
	}

	public string mainBookMMID()
	{
		return this.mainBookSet().bookID;
	}

	public string mainBookMMVersion()
	{
		return this.mainBookSet().baseVersion.ToString();
	}
}
