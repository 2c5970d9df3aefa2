/*
 * Lays out a story section by taking chunks (hash tables with a "type" and usually a "value") off
 * the front of a queue, one per call of layoutNextChunk. Flow types such as filter, jumpto,
 * openURL and includes are handled there. Other types go through the static actionTable or into
 * currentBlock, which is built under the staging node and placed into a scroll or absolute layer.
 * Wait modes (TAP, ACTION, TIME) stop the layout until a tap, a notification or a timer calls
 * unblockWait and then startDisplayChunksWaitingForAction. loadSection tears the screen down and
 * schedules startDisplayCurrentSection through Invoke, so a new section appears only after a
 * delay.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Facebook;

public class BBMasterLayout : MonoBehaviour
{

	/// <summary>
	/// Tap counter: doTap adds one per tap, and loadSection and the go-back methods reset it to 0.
	/// goBack compares it with 4 to choose between restarting the current section and returning to
	/// the previous one.
	/// </summary>
	public int goBackToTop = 10;
	
	// Test section
	public int testSection;
	
	// Singleton
	public static Dictionary<String, Action<BBHashTable, BBMasterLayout>> actionTable = new Dictionary<string, Action<BBHashTable, BBMasterLayout>>();
	
	/// <summary>
	/// Scales every wait in narrateTap; at 0.8 each wait is 80% of the time its text share takes in
	/// the narration clip.
	/// </summary>
	public  static float NARRATION_RATE_MOD = .8f;
	
	private static BBMasterLayout sharedInstance = null;
	/// <summary>
	/// Searches the scene on first use and caches the result. If nothing is found it logs and
	/// returns null, and since the cache stays null, each later call searches again.
	/// </summary>
	public static BBMasterLayout instance
	{
		get
		{
			if (sharedInstance == null)
			{
		 		sharedInstance = FindObjectOfType(typeof(BBMasterLayout)) as BBMasterLayout;
		  		if (sharedInstance == null )
				{
					Debug.Log("Could not locate a BBMasterLayout object. You have to have exactly one BBMasterLayout in the scene.");
					return null;
				}			
			}
	
			return sharedInstance;
		}
	}
	
	// Prefab objects
	public GameObject contentNodePrefab;
	
	public BBMasterPrefabHandler prefabHandler;
	
	// Children nodes
	public BBScrollControl scrollControl;
    /// <summary>
    /// Both scroll layers go to blockLayout; the two absolute layers go to their own nodes (see
    /// placeBlock).
    /// </summary>
    public BBContentBlockLayout blockLayout;
	public BBSimpleLayout absoluteForegroundNode;
	public BBSimpleLayout absoluteBackgroundNode;
	/// <summary>
	/// nextBlock creates each new content block under this node, before placeBlock moves it to a
	/// layer.
	/// </summary>
	public GameObject stagingNode;
	
	/// <summary>
	/// When true, parabreak sets frameDelay to 1, so the chunk after each paragraph break is laid
	/// out on the next frame.
	/// </summary>
	public bool distributeChunksAcrossFrames = true;
	
	// Layout state
    BBArrayList chunksWaitingForLayout = new BBArrayList();
	/// <summary>
	/// Scratch list that is filled by startInjectionList and addInjectionTag and then placed at the
	/// front of the queue by injectTags.
	/// </summary>
	BBArrayList injectionList = new BBArrayList();
	/// <summary>
	/// startDisplayCurrentSection and moveOutEverything reset this to the chunks still queued, and
	/// addChunkOnScreen appends chunks as layoutNextChunk reaches them.
	/// </summary>
	BBArrayList chunksOnScreen = new BBArrayList();
	
	/// <summary>
	/// popFilter removes the last entry whatever its argument is; on an empty stack, RemoveAt(-1)
	/// throws ArgumentOutOfRangeException.
	/// </summary>
	List<String> filterStack = new List<String>();
	
	/// <summary>
	/// Forms the tag IDs in layoutNextChunk and is compared in waitForTime and getTradingCard to
	/// detect a change of section.
	/// </summary>
	public int currentSectionID;
	/// <summary>
	/// Prefix number added to a block's name each time the block accepts a chunk.
	/// </summary>
	public int blockCounter;
	public BBContentArea currentBlock;
	/// <summary>
	/// Set to 0 by startDisplayCurrentSection and unblockWait. Each parabreak gives the new block
	/// this value and then adds one.
	/// </summary>
	public int blockOrder;
	
	/// <summary>
	/// Reset only in loadSection, so the chunks of included sections keep counting on from the host
	/// section's IDs.
	/// </summary>
	int tagIndex;
	
	// Position tracking
	public BBMMPrefabPosition lastTextPosition;
	/// <summary>
	/// Flipped by defaultTextPosition after each full-width position, so the narrow positions
	/// alternate left and right.
	/// </summary>
	public bool swingRight = true;
	
	// Waiting
	public BBWaitMode waitMode;
	
	// Interrupt
	public int interruptToSection;
	/// <summary>
	/// Set by the tapInterruptTo action. While it is true, the next tap loads interruptToSection.
	/// </summary>
	public bool canInterrupt;
	
	// Input
	public InputResponder inputResponder = new InputResponder();
	
	// First time flag that ensures mood is set properly on very first boot
	public bool firstTime = true;
	public bool recordToCharacter = true;
	/// <summary>
	/// Frames to skip before the next chunk. layoutNextChunk counts it down by one on each deferred
	/// retry.
	/// </summary>
	public int frameDelay;
	public bool debugChunks;
	
	
	/// <summary>
	/// Registers for the cloud-download notification and binds the gamepad actions. actionOne only
	/// posts the button-release notification, which reaches this object only while
	/// listenForInterrupts(true) is in force. actionTwo and actionThree do nothing unless the "show
	/// back button" config is set, and actionFour needs "show menu button".
	/// </summary>
	public void bootstrap()
	{	
		BBNotificationServer.instance.addObserver(gameObject, "BBCloudDownloadDidComplete");

        inputResponder.actionOne = 
            delegate() {
                    BBNotificationServer.instance.postNotification("BBGamepadControllerDidRegisterButtonRelease"); };
	
                        inputResponder.actionFour = 
                                delegate() {                                    
									if (!BBConfigManager.instance.boolForKey("show menu button")) {
										return;
									}
                                    BBNotificationServer.instance.postNotification("BBGamepadControllerDidRegisterMenuOpen");
                                };
                inputResponder.actionTwo = 
                    delegate () {
						if (!BBConfigManager.instance.boolForKey("show back button")) {
							return;
						}
                        goBack(); };
               inputResponder.actionThree = 
                    delegate () {
						if (!BBConfigManager.instance.boolForKey("show back button")) {
							return;
						}
                        goToSectionEnd() ; };
	}
	
	/// <summary>
	/// Runs when the BBCloudDownloadDidComplete notification arrives, matched by method name. If
	/// the restartScene action left the "GameWasReloaded" flag at "YES", it clears the flag and
	/// starts at section 1. Otherwise it resumes the character's saved section.
	/// </summary>
	public void BBCloudDownloadDidComplete() {
		GamepadController.instance.pushResponder(inputResponder);
			
		// Book controller is driver behind multiple systems, so it goes first
		BBBookController.instance.bootstrap();
		BBGameController.instance.bootstrap();
		BBAchievementController.instance.bootstrap();
		BBTradingCardController.instance.bootstrap();
		
		
		// Debugging
		if (PlayerPrefs.GetString("GameWasReloaded") == "YES")
		{
			Debug.Log("game was reloaded, going to section 1");
			PlayerPrefs.SetString("GameWasReloaded", "NO");
			loadSection(1);
		} else		
		{
			loadSection(BBGameController.instance.character.currentSectionID);	
		}
    }
	
	public void moveSectionOut()
	{
		blockLayout.moveBlocksOutAndDestroy();
		absoluteBackgroundNode.moveBlocksOutAndDestroy();
		absoluteForegroundNode.moveBlocksOutAndDestroy();
		blockLayout.moveToZero();
	}
	
	/// <summary>
	/// Length of the last "t" chunk, the running total of text laid out, and the total text length
	/// of the section. narrateTap and IsAtSectionEnd read them.
	/// </summary>
	int _currChunkLength;
	int _currChunkProgress;
	int _currSectionLength;
	
	
	/// <summary>
	/// Called through Invoke from loadSection. It resets the layout state, creates the first block,
	/// queues the section's chunks, totals their text length and starts layout. Example: "t" chunks
	/// "Hello" and "World!" give _currSectionLength 5 + 6 = 11.
	/// </summary>
	public void startDisplayCurrentSection()
	{
		
		BBNotificationServer.instance.postNotification("BBSaveAllData");
		
		blockLayout.moveToZero();

		// Since the last position is not fullWidth, the next defaultTextPosition call returns
		// fullWidth.
		lastTextPosition = BBMMPrefabPosition.leftTwoThirds;
		swingRight = false;

		BBSection currSection = BBBookController.instance.currentSection;

		currentSectionID = currSection.sectionID;

		
		waitMode = BBWaitMode.NONE;
		
		chunksWaitingForLayout.Clear();
	
		blockOrder = 0;
		recordToCharacter = true;
		// The table is static and is filled only once. The config-driven stat entries are read at
		// that first fill and not again.
		if (actionTable.Count == 0) { fillActionTable(); }

		// The first block is not given a blockOrder here. Raising the counter to 1 means the block
		// made by the first parabreak gets 1.
		currentBlock = nextBlock();
		blockOrder++;
		
		
		chunksWaitingForLayout.AddRange(currSection.contentChunks);
		chunksOnScreen.Clear();
		chunksOnScreen.AddRange(chunksWaitingForLayout);
		
		
		_currChunkProgress = 0;
		_currSectionLength = 0;
		
		// Only "t" (text) chunks count toward the section length. At this point the list holds
		// exactly the section's own chunks.
		for (int ia=0; ia < chunksOnScreen.Count; ia++)
		{
			if ((chunksOnScreen[ia] as BBHashTable)["type"].ToString() == "t")
			{
				_currSectionLength += (chunksOnScreen[ia] as BBHashTable)["value"].ToString().Length; 
			}
		}
		
		layoutNextChunk();
	}
	
	/// <summary>
	/// A null block gives null without asking the layout.
	/// </summary>
	public BBContentArea blockAbove(BBContentArea theBlock)
	{
		if (theBlock == null)
		{
			return null;	
		}
		return blockLayout.blockThatIsAbove(theBlock);
		
	}
	
	/// <summary>
	/// Callers follow this with startDisplayChunksWaitingForAction to carry on with the queue.
	/// </summary>
	public void unblockWait()
	{
		waitMode = BBWaitMode.NONE;
		blockOrder = 0;
	}
	
	public void startDisplayChunksWaitingForAction()
	{
		layoutNextChunk();
	}
	
	public void startInjectionList()
	{
		injectionList.Clear();
	}
	
	public void addInjectionTag(string type, string tagValue)
	{
		BBHashTable chunk = new BBHashTable();
		chunk["value"] = tagValue;
		chunk["type"] = type;
		addInjectionTag(chunk);
	}
	
	public void addInjectionTag(BBHashTable chunk)
	{
		injectionList.Add(chunk);
	}
	
	public void addInjectionTags(BBArrayList chunkList)
	{
		injectionList.AddRange(chunkList);
	}
	
	/// <summary>
	/// Places the injection list ahead of the queue and continues layout. Example: queue [A,B] with
	/// injections [X,Y] becomes [X,Y,A,B]. The injection list keeps the combined list until the
	/// next startInjectionList.
	/// </summary>
	public void injectTags()
	{
		injectionList.AddRange(chunksWaitingForLayout);
		chunksWaitingForLayout.Clear();
		chunksWaitingForLayout.AddRange(injectionList);
		layoutNextChunk();
	}
	
	/// <summary>
	/// Places the current block (placeBlock drops it if it has no content) and starts a fresh,
	/// empty one.
	/// </summary>
	public void finishTags()
	{
		if (currentBlock != null)
		{
			placeBlock(currentBlock);
		} 
		currentBlock = nextBlock();
	}
	
	public void pushFilter(string filterExpression)
	{
		filterStack.Add(filterExpression);
	}
	
	public void popFilter(string filterExpression)
	{
		filterStack.RemoveAt(filterStack.Count-1);
	}
	
	/// <summary>
	/// Drops queued chunks up to and including the next "filter"/"f" chunk, or until the queue runs
	/// out. If that filter also checks true, it skips again. Example: [a, f2(false), b] after a
	/// true filter removes a and f2 and leaves b to be laid out.
	/// </summary>
	public void filterChunks()
	{
		// go past the next bar tag
		string type = string.Empty;
		BBHashTable chunk = null;
		while ((type != "filter") && (type != "f")) {
			 //read the next chunk
			if (chunksWaitingForLayout.Count == 0) {
				return;
			}
			chunk = chunksWaitingForLayout[0] as BBHashTable;
			chunksWaitingForLayout.RemoveAt(0);
			type = chunk["type"] as string;
		} 
		
		// Each further true filter adds one level of recursion.
		bool thisfilterResult = BBFilter.checkFilter(chunk);
		if (thisfilterResult)
		{
			// filter again
			filterChunks();
		}
	}
		
	/// <summary>
	/// For text chunks, records the length and adds it to the progress total. Example: progress 5
	/// plus "World!" gives length 6 and progress 11.
	/// </summary>
	public void debugChunk(BBHashTable chunk)
	{
		if (chunk.ContainsKey("value"))
		{
			if ((chunk["type"] as string) == "t")
			{
				_currChunkLength = (chunk["value"] as string).Length;
				_currChunkProgress += _currChunkLength;
			}
			
		}
		
	}
	
	/// <summary>
	/// Types beginning with "wait" (waitForTap, waitForTime, waitForAction) are not recorded.
	/// </summary>
	public void addChunkOnScreen(string type, BBHashTable chunk)
	{
		if (type.StartsWith("wait"))
		{
			return;
		}
		
		chunksOnScreen.Add(chunk);
	}
	
	/// <summary>
	/// Resolves the name through the config key "named section &lt;name&gt;". If an "expression" is
	/// present and evaluates false, the include is skipped and layout goes on.
	/// </summary>
	public void includeNamedSection(string sectionName, BBHashTable chunk) {
		string configName = "named section "+sectionName;
		int sectionNumber = BBConfigManager.instance.intForKey(configName);
		if (chunk.ContainsKey("expression")) {
			if(BBFilter.evaluate(chunk["expression"] as string)) {
				includeSection(sectionNumber);
			} else {
				layoutNextChunk();
			}
		} else {
			includeSection(sectionNumber);
		}

	}
	
	/// <summary>
	/// Takes one chunk and calls itself again after handling it, so a run of chunks with no waits
	/// is laid out in one call stack. The stack ends at a wait, an empty queue, a frame delay or a
	/// change of section. The idle work queue stays halted until the wait branch or the empty-queue
	/// branch resumes it.
	/// </summary>
	public void layoutNextChunk()
	{	

		IdleWorkQueue.halt();

		// An action has set a wait mode. The current block is finished now, and layout resumes
		// when the waiter clears the mode.
		if (waitMode != BBWaitMode.NONE)
		{
			finishTags();
			IdleWorkQueue.resume();
			BBNotificationServer.instance.postNotification("BBLayoutDidCompleteCurrentBlock");
			return;
		}
		
		
		if (chunksWaitingForLayout.Count == 0)
		{
			finishTags();
			IdleWorkQueue.resume();
			BBNotificationServer.instance.postNotification("BBLayoutDidCompleteCurrentBlock");
			return;
		}
		
		// Delay end-of-function
		if (frameDelay > 0) {
			frameDelay--;
			BBAnimationHelper.playOnNextFrame(this, delegate() { layoutNextChunk(); });
			return;
		}
		
		
		// We have chunks left, but game is waiting for something to advance into layout
		
		if (chunksWaitingForLayout.Count == 0)
		{
			return;
		}
		
		// Actually do the tag setup here....when the tag won't block the layout	
		BBHashTable chunk =  chunksWaitingForLayout[0] as BBHashTable;
		// Every chunk, filters included, gets an ID. Example: section 12 with tagIndex 3 gives
		// "id12.3".
		string tagID = "id"+currentSectionID.ToString()+".";
		chunk["tagID"] = tagID+(tagIndex).ToString();
		tagIndex++;
		
		chunksWaitingForLayout.RemoveAt(0);
	
		debugChunk(chunk);
		
		string type = chunk["type"] as string;
		
		// A filter that checks true skips the chunks that follow it. If that empties the queue,
		// the recursive call takes the finishing branch. A filter that checks false falls through
		// to the generic handling below.
		if ((type == "filter") || (type == "f"))
		{
			bool thisfilterResult = BBFilter.checkFilter(chunk);
			
			if (thisfilterResult)
			{
				filterChunks();
				if (chunksWaitingForLayout.Count == 0)
				{
					layoutNextChunk();
					return;
				}
			}
			
		}
		
		// loadSection clears the rest of the queue, so nothing after a jumpto is laid out.
		if (type == "jumpto")
		{
			int ofSectionID = BBSystemHelper.intFromHashObject(chunk["value"]);
			loadSection(ofSectionID);
			return;
		}
		
		// The URL opens on the next frame. If there is a "sectionNext", that section loads;
		// otherwise layout continues in the current one.
		if (type == "openURL")
		{
			var url = chunk["value"] as string;
			Debug.Log("open URL:" + url);
			BBAnimationHelper.playOnNextFrame(this, delegate() { Application.OpenURL(url); });
			if (chunk["sectionNext"] != null)
			{
				var nextSectionID = BBSystemHelper.intFromHashObject(chunk["sectionNext"]);
				loadSection(nextSectionID); 
			} else {
				layoutNextChunk();
			}
			return;
		}
		
		if (type == "includeSection")
		{
			int ofSectionID = BBSystemHelper.intFromHashObject(chunk["value"]);
			includeSection(ofSectionID);
			return;
		}

		if ((type == "includeNamedSection") || (type == "ins") ) {
			string sectionName = chunk["value"] as string;
			includeNamedSection(sectionName, chunk);
			return;
		}
		

		
		// Only types not handled above reach here and get recorded as on screen.
		addChunkOnScreen(type, chunk);
		
		// generic action handling
		
		if (actionTable.ContainsKey(type))
		{
			actionTable[type](chunk, this);
			layoutNextChunk();
			return;
		}
		
		// A preset first forces a paragraph break and then falls through, so the preset chunk
		// itself goes to the fresh block.
		if ((type == "preset") || (type == "pr"))
		{
			actionTable["parabreak"](chunk, this);
		}
		
		// The name gets a prefix for each chunk the block accepts. Example: counter 7 turns
		// "Content" into "7 Content", and the next accepted chunk makes it "8 7 Content".
		if ((currentBlock != null) && currentBlock.performActionWithChunk(type, chunk))
		{
			currentBlock.name = blockCounter.ToString() + " " + currentBlock.name;
			blockCounter++;
			layoutNextChunk();
			return;
		}
			
		// A chunk that no handler takes is dropped.
		layoutNextChunk();
	}
	
	/// <summary>
	/// A block with no content stays where it is. A block whose layer matches none of the four
	/// cases is not placed.
	/// </summary>
	public void placeBlock(BBContentArea block)
	{
		if (!block.hasContent()) {
			return;
		}

    	if (block.mmPrefabObject.mmLayer() == BBMMPrefabLayer.scrollBack)
		{	
			blockLayout.placeBlock(block);
			return;
		}
		
		if (block.mmPrefabObject.mmLayer() == BBMMPrefabLayer.scrollFront)
		{	
			blockLayout.placeBlock(block);
			return;
		}
		
		if (block.mmPrefabObject.mmLayer() == BBMMPrefabLayer.absolutePositionBack)
		{	
			absoluteBackgroundNode.placeBlock(block);
			return;
		}
		
		if (block.mmPrefabObject.mmLayer() == BBMMPrefabLayer.absolutePositionFront)
		{	
			absoluteForegroundNode.placeBlock(block);
			return;
		}

	}
	
	/// <summary>
	/// Instantiates the content prefab under the staging node, activates it and returns its
	/// BBContentArea component.
	/// </summary>
	public BBContentArea nextBlock()
	{
		GameObject contentNodeObject = NGUITools.AddChild(stagingNode, contentNodePrefab);
		contentNodeObject.SetActive(true);
		BBContentArea contentNode = contentNodeObject.GetComponent<BBContentArea>();
		return contentNode;
	}
	
	/// <summary>
	/// Starts or stops delivery of tap and button-release notifications to the same-named methods
	/// below. waitForTap and tapInterruptTo turn it on.
	/// </summary>
	public void listenForInterrupts(bool doListen)
	{
		if (doListen)
		{
			BBNotificationServer.instance.addObserver(gameObject, "BBScrollControllerDidRegisterTap");
			BBNotificationServer.instance.addObserver(gameObject, "BBGamepadControllerDidRegisterButtonRelease");
		}
		else
		{
			BBNotificationServer.instance.removeObserver(gameObject, "BBScrollControllerDidRegisterTap");
			BBNotificationServer.instance.removeObserver(gameObject, "BBGamepadControllerDidRegisterButtonRelease");
		}
	}
	
	/// <summary>
	/// An unknown ID returns at once. Otherwise every chunk of that section is injected ahead of
	/// the remaining queue.
	/// </summary>
	public void includeSection(int sectionID)
	{
		BBSection section = BBBookController.instance.book.sectionWithID(sectionID);
		if (section == null)
		{
			return;
		}
		startInjectionList();
		for (int ci = 0; ci < section.contentChunks.Count; ci++)
		{
			BBHashTable chunk = section.contentChunks[ci] as BBHashTable;
			addInjectionTag(chunk);
		}
		injectTags();
	}
	
	public void loadSectionWithName(string sectionName)
	{
		ConsoleText.Log("loadSectionWithName:" + sectionName);
		string configName = "named section " + sectionName;
		int sectionNumber = BBConfigManager.instance.intForKey(configName);
		loadSection(sectionNumber);
	}
	
	/// <summary>
	/// Tears down the current section and switches to the new one. Display starts later through
	/// Invoke after 0.2 s plus the configured delay; for example, a delay of 0.3 gives 0.5 s. Code
	/// that runs after this call in the same frame therefore runs before the new section is
	/// displayed.
	/// </summary>
	public void loadSection(int sectionID)
	{
		BBSoundFX.instance.stopNarration();
		ConsoleText.Log("loadSection:" + sectionID);
		inputResponder.deregisterAll();
		BBNotificationServer.instance.postNotification("BBSectionWillChange");
		tagIndex = 0;
		goBackToTop = 0;
		if (canInterrupt)
		{
			listenForInterrupts(false);
			canInterrupt = false;
		}
		moveSectionOut();
		blockLayout.autoScroll = true;
		blockLayout.forceCenter = false;
		startInjectionList();
		BBConfigManager.instance.resetTempConfig();
		BBGameController.instance.character.loadCharacterConfig();
		if (firstTime)
		{
			// Only on the first section load of this object: reapplies the saved mood.
			BBNotificationServer.instance.postNotification("BBMoodDidChange", PlayerPrefs.GetString("savedMood"));
			firstTime = false;
		}
		BBBookController.instance.changeSection(sectionID);
		BBNotificationServer.instance.postNotification("BBConfigDidUpdate");
		BBNotificationServer.instance.postNotification("BBSectionDidChange");
		// Blocks still in staging are told to mark themselves for destruction; children without
		// that method are skipped without error.
		foreach (Transform child in stagingNode.transform)
		{
			child.gameObject.SendMessage("markForDestruction", SendMessageOptions.DontRequireReceiver);
		}
		chunksWaitingForLayout.Clear();
		float redrawDelay = BBConfigManager.instance.floatForKey("loadnextsection redraw delay");
		Invoke("startDisplayCurrentSection", 0.2f + redrawDelay);
	}
	
	// if we register for notifications here, we don't receive them in other classes...compounding response...
	public void BBGamepadControllerDidRegisterButtonRelease()
	{
		// Ignores input while the gamepad throttle is active. Otherwise it refreshes the throttle
		// and acts as a tap.
		if (!GamepadController.canProcessInput())
		{
			return;
		}
		GamepadController.bumpInputCountdown();
		
		BBScrollControllerDidRegisterTap();
	}
	
    public void BBScrollControllerDidRegisterTap()
	{
		// A manual tap cancels any pending narration auto-tap. narrateTap is started by its string
		// name, so it can be stopped by that name.
		StopCoroutine("narrateTap");
		doTap();
	}

	public void BBNarrationAutoTap() {
		doTap();
	}
	
	/// <summary>
	/// The two checks below are separate, so a single tap can both resume a tap wait and trigger an
	/// interrupt load. Both are put off to the next frame.
	/// </summary>
	public void doTap() {
		
		BBNotificationServer.instance.postNotification("BBInputDidHappen");

		// Counts every tap, including narration auto-taps and the taps made by rollThroughSection.
		goBackToTop++;
		
		if (waitMode == BBWaitMode.TAP)
		{
			listenForInterrupts(false);
			BBAnimationHelper.playOnNextFrame(this, delegate() {
				unblockWait();
				startDisplayChunksWaitingForAction();});
		}
		
		if (canInterrupt)
		{
			canInterrupt = false;
			listenForInterrupts(false);
			BBAnimationHelper.playOnNextFrame(this, delegate() { instance.loadSection(interruptToSection); });
		}
	}
	
	/// <summary>
	/// The observer that waitForAction added is removed after the first completion, so each
	/// waitForAction has to register again.
	/// </summary>
	public void BBActionDidComplete() {
		if (waitMode == BBWaitMode.ACTION)
		{
			BBNotificationServer.instance.removeObserver(gameObject, "BBActionDidComplete");
			BBAnimationHelper.playOnNextFrame(this, delegate() {
				unblockWait();
				startDisplayChunksWaitingForAction();});
		}
	}
	
	public void showContent() {
		blockLayout.moveBlocksIn();
	}
	
	public void hideContent() {
		blockLayout.moveBlocksOut();
	}
	
	public void handleMusic(string musicType) {
		
		if (musicType.ToLower() == "intro")
		{
			BBSoundFX.instance.crossfadeToIntro();
		}
		
		if (musicType.ToLower() == "results")
		{
			BBSoundFX.instance.crossfadeToResults();
		}
		
		if (musicType.ToLower() == "background")
		{
			BBSoundFX.instance.crossfadeToBackground();
		}
		
		if (musicType.ToLower() == "combat")
		{
			BBSoundFX.instance.crossfadeToCombat();
		}
		
	}
	
	/// <summary>
	/// "\n"[0] is the newline char; each line is parsed on its own.
	/// </summary>
	public void handleConfigBlock(string blockText) {
		string[] lines = blockText.Split("\n"[0]);
		for (int i = 0; i < lines.Length; i++)
		{
			handleConfigLine(lines[i]);
		}
	}
		
	/// <summary>
	/// Expects "[value] key". Example: "[12] start section" splits into "[12" and " start section",
	/// which gives value "12" and key "start section". A line without exactly one "]" is ignored.
	/// </summary>
	public void handleConfigLine(string text) {
		string[] components = text.Split("]"[0]);
		if (components.Length != 2) {
			return;
		}
		string value = components[0].Substring(1);
		string key = components[1].Trim();
		
		// existing key will get overwritten when this is applied
		BBConfigManager.instance.addTempConfigValueForKey(value, key);
	}
	
	/// <summary>
	/// Both "gameID" and "dice" must be present; otherwise the chunk is ignored.
	/// </summary>
	public void handleRandomValue(BBHashTable chunk) {
		string gameID = chunk["gameID"] as string;
		string dice = chunk["dice"] as string;
		
		if ((dice == null) || (gameID == null)) {
			return;
		}
		
		int result = BBRandomRoller.rollWithDice(dice);
		BBGameController.instance.character.setItem(gameID, result);
	}
	
	public void goToJumpback() {
		goToCheckpoint(BBConfigManager.instance.stringForKey("jumpback checkpoint name"));
	}
	
	/// <summary>
	/// Stores the checkpoint name under "checkpoint to load" through a pickupConfig tag, then loads
	/// the section the config names for the confirmation.
	/// </summary>
	public void goToCheckpointAreYouSure(string checkpointName) {
		string sectionName = "named section checkpointareyousure";
		BBHashTable chunk = new BBHashTable();
		chunk["configKey"] = "checkpoint to load";
		chunk["configValue"] = checkpointName;
		chunk["type"] = "pickupConfig";
		BBGameController.instance.character.applyTag(chunk);
		int sectionID = BBConfigManager.instance.intForKey(sectionName);
		instance.loadSection(sectionID);
	}

	public void goToShortcutAreYouSure(string shortcutID, string shortcutName) {
		string sectionName = "named section shortcutareyousure";
		BBHashTable chunk = new BBHashTable();
		chunk["configKey"] = "shortcut to load";
		chunk["configValue"] = shortcutID;
		chunk["type"] = "pickupConfig";
		BBHashTable nameChunk = new BBHashTable();
		nameChunk["configKey"] = "shortcut name";
		nameChunk["configValue"] = shortcutName;
		nameChunk["type"] = "pickupConfig";
		BBGameController.instance.character.applyTag(chunk);
		BBGameController.instance.character.applyTag(nameChunk);
		int sectionID = BBConfigManager.instance.intForKey(sectionName);
		instance.loadSection(sectionID);
	}

	/// <summary>
	/// Saves the jumpback checkpoint that goToJumpback later reloads.
	/// </summary>
	public void rememberSectionForJumpback() {
		Debug.Log("remember section for jumpback");
		BBGameController.instance.character.applyTag("checkpoint", BBConfigManager.instance.stringForKey("jumpback checkpoint name"));
	}
	
	/// <summary>
	/// Turns off rain, plays the transition sound and loads whatever section the character state
	/// now points to. The reload methods call it once they have changed that state.
	/// </summary>
	public void goToCharacterCurrentSection() {
		BBGameController.instance.setRaining(false);
		BBSoundFX.instance.PlayTransitionSound();
		instance.loadSection(BBGameController.instance.character.currentSectionID);
	}
	
	public void goToCheckpoint(string checkpointName)
	{
		BBGameController.instance.character.reloadCharacterAtCheckpoint(checkpointName);
		goToCharacterCurrentSection();
	}
	
	/// <summary>
	/// The character is reset both before and after loadSection. Since the display is delayed, both
	/// resets come before the shortcut section appears.
	/// </summary>
	public void goToShortcut(string shortcutName) {
		BBGameController.instance.resetCharacter();
		int sectionID = BBConfigManager.instance.intForKey("named section "+shortcutName);
		Debug.Log("Shortcut Section: " + sectionID + " / " + shortcutName);
		instance.loadSection(sectionID);
		BBGameController.instance.resetCharacter();
		BBNotificationServer.instance.postNotification("BBSaveAllData");
	}
	
	public void goToDeathpoint() {
		BBGameController.instance.character.reloadCharacterAtDeathpoint();
		goToCharacterCurrentSection();
	}
	
	/// <summary>
	/// A "back button override" config wins. Otherwise 4 or more taps since the last section load
	/// restarts the current section, and fewer taps go back to the previous one.
	/// </summary>
	public void goBack() {
		if (BBConfigManager.instance.objectForKey("back button override") != null) {
			int sectionID = BBConfigManager.instance.intForKey("back button override");
			instance.loadSection(sectionID);
			return;
		}
		
		
		if (goBackToTop >= 4){
			BBGameController.instance.character.reloadCharacterAtTopOfSection();
		} else {
			BBGameController.instance.character.reloadCharacterAtLastSection();	
		}
		
		goBackToTop = 0;
		goToCharacterCurrentSection();
	}
	
	public void goBackToSectionStart() {
		if (BBConfigManager.instance.objectForKey("back button override") != null) {
			int sectionID = BBConfigManager.instance.intForKey("back button override");
			instance.loadSection(sectionID);
			return;
		}
		BBGameController.instance.character.reloadCharacterAtTopOfSection();
		goBackToTop = 0;
		goToCharacterCurrentSection();
	}
	
	public void goBackToPreviousSection() {
		if (BBConfigManager.instance.objectForKey("back button override") != null) {
			int sectionID = BBConfigManager.instance.intForKey("back button override");
			instance.loadSection(sectionID);
			return;
		}
		BBGameController.instance.character.reloadCharacterAtLastSection();
		goBackToTop = 0;
		goToCharacterCurrentSection();
	}
	
	/// <summary>
	/// Stops narration and taps the section through to its end (see rollThroughSection).
	/// </summary>
	public void goToSectionEnd()
	{
		BBSoundFX.instance.stopNarration();
		StartCoroutine("rollThroughSection");
	}
	
	/// <summary>
	/// True only when the next queued chunk is a moveOutEverything.
	/// </summary>
	public bool IsBeforeMoveOutEverything()
	{
		if (chunksWaitingForLayout.Count == 0) { return false; }
		
		BBHashTable chunk =  chunksWaitingForLayout[0] as BBHashTable;
		string type = chunk["type"] as string;
		if (type == "moveOutEverything")
		{
			return true;
		}
		return  false;
	}
	
	/// <summary>
	/// Taps every 0.1 s while chunks remain. It checks before tapping, so one more tap comes after
	/// the queue is found empty. The taps move layout along only where a tap wait or a tap
	/// interrupt is pending.
	/// </summary>
	System.Collections.IEnumerator rollThroughSection()
	{
		bool lastRolledSection = false;
		while (!lastRolledSection)
		{
			
			if (chunksWaitingForLayout.Count == 0)
			{
				lastRolledSection = true;
			}
			

			BBScrollControllerDidRegisterTap();
			yield return new WaitForSeconds(.1F);
		}
	}
	
	/// <summary>
	/// Exact equality: the progress must match the section's total text length. A section with no
	/// text counts as at its end from the start.
	/// </summary>
	public bool IsAtSectionEnd()
	{
		if (_currChunkProgress == _currSectionLength)
		{	
			return true;
		}
		return false;
	}
	
	public  List<string> checkpoints()
	{
		return BBGameController.instance.character.checkpointNames();
	}
	
	/// <summary>
	/// Returns [gameID, name] pairs for hidden objects whose gameID contains "shortcut_" and whose
	/// achievement quantity is not zero.
	/// </summary>
	public List<String[]> shortcuts() {	
		BBArrayList hiddenItems = BBBookController.instance.book.gameObjectsOfType("hidden");
		List<String[]> returnShortcuts = new List<String[]>();
		for (int hiddenIterator = 0; hiddenIterator < hiddenItems.Count; hiddenIterator++)
		{
			BBHashTable currentHiddenItem = hiddenItems[hiddenIterator] as BBHashTable;
			string gameID  = currentHiddenItem["gameID"] as string;
			string hiddenName = currentHiddenItem["name"] as String;
			if (!gameID.Contains("shortcut_")) {
				continue;
			}
			if (BBAchievementController.instance.itemQuantity(gameID) == 0)
			{
				continue;
			}
			String[] currentShortcutButton = new String[]{gameID, hiddenName};
			returnShortcuts.Add(currentShortcutButton);
		}
		return returnShortcuts;
	}
	
	/// <summary>
	/// Clears only the scroll layer and resets the on-screen list to the remaining queue. With a
	/// positive delay, layout waits that long; otherwise layoutNextChunk carries straight on.
	/// </summary>
	public void moveOutEverything()
	{
		blockLayout.moveBlocksOutAndDestroy();
		blockLayout.moveToZero();
		chunksOnScreen.Clear();
		chunksOnScreen.AddRange(chunksWaitingForLayout);
		
		float redrawDelay = BBConfigManager.instance.floatForKey("moveouteverything redraw delay");
		

		if ( redrawDelay > 0)
		{
			waitMode = BBWaitMode.TIME;
			BBAnimationHelper.playAfterDelay(this, redrawDelay, delegate() {
				unblockWait();
				startDisplayChunksWaitingForAction();} );
		}
	}
	
	public void BBAdjustToNewResolution() {
		blockLayout.relayout();
	}
	
	public void restoreMood() {
		BBHashTable chunk = new BBHashTable();
		chunk["configKey"] = "mood";
		chunk["configValue"] = PlayerPrefs.GetString("savedMoodKey");
		chunk["type"] = "pickupConfig";
		BBGameController.instance.character.applyTag(chunk);
	}
	
	/// <summary>
	/// Maps chunk types to handlers. Aliases share one delegate, and a later assignment to the same
	/// key replaces an earlier one.
	/// </summary>
	public static void fillActionTable() {
		
		
		
		actionTable["comment"] = delegate(BBHashTable chunk, BBMasterLayout layout) {  };
		actionTable["#"] = actionTable["comment"];
		
		// An empty or missing mood is saved as "default".
		actionTable["saveMood"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			string mood = BBConfigManager.instance.stringForKey("mood");
			if ((mood == null) || ( mood.Length == 0))
			{
				mood = "default";
			}
			PlayerPrefs.SetString("savedMoodKey", mood);
			};
			
		actionTable["restoreMood"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.restoreMood();
			};
			
		actionTable["overrideBackdrop"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBBackdropControl.instance.changeBackdrop(chunk["value"] as string);
		};
		
			
		actionTable["noAutoScroll"] = delegate(BBHashTable chunk, BBMasterLayout layout) { layout.blockLayout.autoScroll = false;
		};
		
		actionTable["autoScroll"] = delegate(BBHashTable chunk, BBMasterLayout layout) { layout.blockLayout.autoScroll = true;
		};

		actionTable["forceCenter"] = delegate(BBHashTable chunk, BBMasterLayout layout) { layout.blockLayout.forceCenter = true;
		};


		actionTable["changeFont"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBFontController.instance.changeFont(chunk["value"] as string);
		};
		
		actionTable["changeScreenMode"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if ((chunk["value"] as string) == "full")
			{
				ResolutionController.setFullScreen(true);
			} else {
				ResolutionController.setFullScreen(false);
			}
		};

		actionTable["changeSound"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("changeSound " + (chunk["value"]));
			BBSoundFX.changeSound(chunk["value"] as string);
		};
		
		actionTable["changeNarration"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("changeNarration " + (chunk["value"]));
			BBSoundFX.changeNarration(chunk["value"] as string);
		};
		
		actionTable["changeMusic"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("changeMusic " + (chunk["value"]));
			BBSoundFX.changeMusic(chunk["value"] as string);
		};
		
		actionTable["backdrop"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			PlayerPrefs.SetString("BBBackdropTextureName", chunk["value"] as string);
			BBNotificationServer.instance.postNotification("BBBackdropDidChange");
		};
		
		actionTable["backdropColor"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			PlayerPrefs.SetString("BBBackdropColor", chunk["value"] as string);
			BBNotificationServer.instance.postNotification("BBBackdropDidChange");
		};
		
		actionTable["resetCharacter"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBGameController.instance.resetCharacter();
			PlayerPrefs.SetString("BBCheckpoints", string.Empty);
			};
			
		// Layout stays paused until a BBActionDidComplete notification arrives.
		actionTable["waitForAction"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBNotificationServer.instance.addObserver(layout.gameObject, "BBActionDidComplete");
			layout.waitMode = BBWaitMode.ACTION;
			};
			
		// Starts narrateTap by name so that a manual tap can stop it by name.
		actionTable["waitForTap"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.listenForInterrupts(true);
			layout.waitMode = BBWaitMode.TAP;
			layout.StartCoroutine("narrateTap");
			};
			
		actionTable["narration"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBSoundFX.instance.playNarration(chunk["value"] as string);
			};
			
		actionTable["wft"] = actionTable["waitForTap"];
			
		actionTable["music"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.handleMusic(chunk["value"] as string);
			};
			
		actionTable["soundEffect"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if (chunk.ContainsKey("delay")) {
				BBSoundFX.instance.playSound(chunk["value"] as string, BBSystemHelper.floatFromHashObject(chunk["delay"]));
			} else {
				BBSoundFX.instance.playSound(chunk["value"] as string);
			}
		};
		
		actionTable["musicOverplay"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if (chunk.ContainsKey("delay")) {
				BBSoundFX.instance.musicOverplay(chunk["value"] as string, BBSystemHelper.floatFromHashObject(chunk["delay"]));
			} else {
				BBSoundFX.instance.musicOverplay(chunk["value"] as string);
			}
		};
		
		actionTable["musicOverplayLoop"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if (chunk.ContainsKey("delay")) {
				BBSoundFX.instance.musicOverplayLoop(chunk["value"] as string, BBSystemHelper.floatFromHashObject(chunk["delay"]));
			} else {
				BBSoundFX.instance.musicOverplayLoop(chunk["value"] as string);
			}
		};
		
		actionTable["musicOverplayStop"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if (chunk.ContainsKey("value")) {
				BBSoundFX.instance.stopMusicOverplay(chunk["value"] as string);
			} else {
				BBSoundFX.instance.stopMusicOverplay();
			}
		};
		
			
		// Layout is not paused. Any later tap loads the given section.
		actionTable["tapInterruptTo"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("tap to interrupt loaded!");
			layout.listenForInterrupts(true);
			layout.canInterrupt = true;
			layout.waitMode = BBWaitMode.NONE;
			layout.interruptToSection = BBSystemHelper.intFromHashObject(chunk["value"]);
			};
			
		// Captures the section ID. If the section changes before the timer fires, the callback
		// does nothing. Example: a 2 s wait in section 5, with a jump to section 8 within those 2
		// s, sees 8 ≠ 5 and skips.
		actionTable["waitForTime"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			layout.waitMode = BBWaitMode.TIME;
			float delayInSeconds = BBSystemHelper.floatFromHashObject(chunk["value"]);
			int thisSectionID = layout.currentSectionID;
			BBAnimationHelper.playAfterDelay(layout, delayInSeconds, delegate() {
				if (thisSectionID == layout.currentSectionID) { // stale data safeguard
					layout.unblockWait();
					layout.startDisplayChunksWaitingForAction();
				} } );
		};

		actionTable["restartScene"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			BBAnimationHelper.playAfterDelay(layout, 1.0f, delegate() { Application.LoadLevel(0); } );
		};
		
		actionTable["hideContent"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			layout.hideContent();
		};
		
		actionTable["showContent"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			layout.showContent();
		};
		
		// Skipped while autoplay is active. It fires at most once in a row for the same section
		// number, as PlayerPrefs records the last section that gave a card.
		actionTable["getTradingCard"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			if (GamepadController.instance.autoPlayIsActive) {
				return;
			}
			int lastCardSection = PlayerPrefs.GetInt("sectionNumberOfLastTradingCard", 0);
			if (lastCardSection != layout.currentSectionID) {
				// the named section is laid out as the next chunk, when layout goes on after this action
				BBHashTable include = new BBHashTable();
				// The copy keeps "value" (the named section) and any "expression" for
				// includeNamedSection.
				include.addEntries(chunk);
				include["type"] = "ins";
				layout.chunksWaitingForLayout.Insert(0, include);
				PlayerPrefs.SetInt("sectionNumberOfLastTradingCard", layout.currentSectionID);
			}
		};
		
		actionTable["rememberSectionForJumpback"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.rememberSectionForJumpback();
		};
		
		actionTable["scrollToCenter"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("SCROLL TO CENTER@!");
			layout.blockLayout.scrollToCenter();
		};
		
		actionTable["moveOutEverything"] = delegate(BBHashTable chunk, BBMasterLayout layout) { layout.moveOutEverything(); };
		// The analytics event goes to the idle queue, which layoutNextChunk halts during layout
		// and resumes when layout stops.
		actionTable["checkpoint"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			BBGameController.instance.character.applyTag(chunk);
			IdleWorkQueue.addAction(delegate() {
				CloudServices.logEvent("Checkpoint", (chunk["value"] as string)); });
			};
		actionTable["deathpoint"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			BBGameController.instance.character.applyTag(chunk);
			IdleWorkQueue.addAction(delegate() {
				CloudServices.logEvent("deathpoint", (chunk["value"] as string)); });
			};
		actionTable["undeath"] = delegate(BBHashTable chunk, BBMasterLayout layout) { layout.goToDeathpoint(); };
		actionTable["collectGiftCard"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			BBTradingCardController.instance.collectCard(BBConfigManager.instance.stringForKey("gift cardid")); };
		actionTable["configBlock"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.handleConfigBlock(chunk["value"] as string);
		};
		// Temporary value; loadSection clears temp config through resetTempConfig.
		actionTable["config"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			string value = chunk["configValue"] as string;
			string key = chunk["configKey"] as string;
			BBConfigManager.instance.addTempConfigValueForKey(value, key);
		};
		
		// Sets the flag that BBCloudDownloadDidComplete reads so that it starts at section 1 after
		// the scene reloads.
		actionTable["restartScene"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			PlayerPrefs.SetString("GameWasReloaded", "YES");
			Application.LoadLevel(0);
		};
		
		actionTable["quitApp"] = delegate(BBHashTable chunk, BBMasterLayout layout) { 
			BBAnimationHelper.playOnNextFrame(layout, delegate() { Application.Quit(); });
		};
		
		actionTable["jumpback"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.goToJumpback();
		};
		
		actionTable["loadCheckpoint"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("LOAD CHECKPOINT: " + chunk["value"]);
			layout.goToCheckpoint(chunk["value"] as string);
		};
		
		actionTable["loadShortcut"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			Debug.Log("LOAD Shortcut: " + chunk["value"]);
			layout.goToShortcut(chunk["value"] as string);
		};
		
		// Only "yes", in any case, turns rain on; any other value turns it off.
		actionTable["rain"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			string rain = chunk["value"] as string;
			if (rain.ToLower() == "yes")
			{
				BBGameController.instance.setRaining(true);
			}else {
				BBGameController.instance.setRaining(false);
			}
		};
		
		// Posts the notification named in "value", after "delay" seconds if a delay is given.
		actionTable["notification"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
				
			
				if (chunk.ContainsKey("delay"))
				{
					BBAnimationHelper.playAfterDelay(layout, BBSystemHelper.floatFromHashObject(chunk["delay"]),  delegate() { BBNotificationServer.instance.postNotification(chunk["value"] as string); });
				}
				else
				{
					BBNotificationServer.instance.postNotification(chunk["value"] as string);
				}
					
			};
			
		actionTable["randomValue"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			layout.handleRandomValue(chunk);
			};
		
		// Breaks only when the current block has content, so breaks in a row make no empty blocks.
		// It expects currentBlock to be non-null.
		actionTable["parabreak"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			if (layout.currentBlock.hasContent()) {
				layout.placeBlock(layout.currentBlock);
				layout.currentBlock = layout.nextBlock();
				layout.currentBlock.blockOrder = layout.blockOrder;
				layout.blockOrder++;
				if (layout.distributeChunksAcrossFrames) {
					layout.frameDelay = 1;
				}
				
			}
		};
		// All these break types share the paragraph-break handler.
		actionTable["p"] = actionTable["parabreak"];
		actionTable["pagebreak"] = actionTable["parabreak"];
		actionTable["indent"] = actionTable["parabreak"];
		
		actionTable["forcebreak"] = actionTable["parabreak"];
		
		actionTable["linebreak"] = actionTable["parabreak"];
		actionTable["clearline"] = actionTable["parabreak"];
		actionTable["cl"] = actionTable["parabreak"];
		
		// Copies the enemy's stats into the game controller. Max health starts equal to lifeValue.
		actionTable["combatEnemy"] = delegate(BBHashTable chunk, BBMasterLayout layout) {
			string enemyID = chunk["value"] as string;
			BBHashTable enemy = BBBookController.instance.book.gameObjectWithID(enemyID);
			BBGameController.instance.currentEnemyID = enemyID;
			BBGameController.instance.currentEnemyName = enemy["name"] as string;
			BBGameController.instance.currentEnemyHealth = BBSystemHelper.intFromHashObject(enemy["lifeValue"]);
			BBGameController.instance.currentEnemyMaxHealth = BBSystemHelper.intFromHashObject(enemy["lifeValue"]);
			BBGameController.instance.currentEnemyAttack = BBSystemHelper.intFromHashObject(enemy["attackValue"]);
			BBGameController.instance.currentEnemyDefend = BBSystemHelper.intFromHashObject(enemy["defendValue"]);
		};
		
		// Config-listed types apply the chunk to the character. They are assigned last, so they
		// replace any built-in entry with the same key.
		string[] statItems = BBConfigManager.instance.stringArrayForKey("layout character modification tag types");
		for (int si = 0; si < statItems.Length; si++)
		{
			actionTable[statItems[si]] = delegate(BBHashTable chunk, BBMasterLayout layout) { BBGameController.instance.character.applyTag(chunk); };
		}
		
			
	}

	
	/// <summary>
	/// Alternates between full width and a narrow position. After a full-width position it flips
	/// swingRight and returns right or left two-thirds. For example, with swingRight false it flips
	/// to true and returns rightTwoThirds. This method does not update lastTextPosition.
	/// </summary>
	public BBMMPrefabPosition defaultTextPosition()
	{
		if (lastTextPosition == BBMMPrefabPosition.fullWidth)
		{
			swingRight = !swingRight;
			if (swingRight)
			{
				return BBMMPrefabPosition.rightTwoThirds;
			}
			else
			{
				return BBMMPrefabPosition.leftTwoThirds;
			}
		} 
		else 
		{
			return BBMMPrefabPosition.fullWidth;
		}
	}
	
	
	public static void registerButton(GameObject item)
	{
		instance.inputResponder.registerRadioButton(item);
	}
	
	public static void deregisterButton(GameObject item)
	{
		instance.inputResponder.deregisterRadioButton(item);
	}
	
	/// <summary>
	/// Auto-taps when the narration should have reached the end of the current text chunk, mapping
	/// text share to clip time. Example: section 1000, chunk 200, progress 600 gives timeDelay 0.2
	/// and textPoint 0.4. With a 100 s clip at 10 s, 0.2 &gt; 0.1, so it waits (40 − 10 + 0.2) ×
	/// 0.8 = 24.16 s, then 100 × 0.2 × 0.8 = 16 s, then taps.
	/// </summary>
	public System.Collections.IEnumerator narrateTap() {
		AudioSource narrateSource = BBSoundFX.instance.narratePlayer;
		if ((_currChunkLength > 0) && (PlayerPrefs.GetInt("BBNarrationOn") == 1) && (narrateSource != null) && (narrateSource.clip != null)) {
			
			Debug.Log("ChunkLength:"+_currChunkLength);
			

			float timeDelay = ((float)_currChunkLength / (float)_currSectionLength);
			float textPoint = (float)(_currChunkProgress -  _currChunkLength) / (float)_currSectionLength;
			
			// The catch-up wait applies only when playback is more than one chunk's share behind
			// the start of the chunk.
			if ((textPoint - timeDelay) > (narrateSource.time/narrateSource.clip.length)) {
				yield return new WaitForSeconds((textPoint * narrateSource.clip.length - narrateSource.time + timeDelay)* NARRATION_RATE_MOD);	
			}
			
			yield return new WaitForSeconds(narrateSource.clip.length  * timeDelay * NARRATION_RATE_MOD);
			
			BBNarrationAutoTap();
		}
	}

	 
}
