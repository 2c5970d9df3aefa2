/*
 * Holds a character's state as an ordered history of tag records and rebuilds inventory, config
 * and progress by replaying that history. applyTag is the single entry point. It fills the action
 * table on first use, drops records whose tagID was already seen, appends the record to
 * tagHistory, then dispatches on its "type" string to a delegate that changes inventory, config,
 * name, section, checkpoint or map position. The reload methods pick a target index in the history
 * (a section, checkpoint or deathpoint tag), copy the history, clear all state and replay records
 * up to that index with notifyExternal off. Inventory quantities are keyed by trimmed lowercase
 * IDs and clamped by "max_" and "min_" entries kept in the same dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BBCharacter
{
    private int stepsTaken;
    public string lastCheckpoint;
    /// <summary>
    /// Overwritten by every applied "section" tag.
    /// </summary>
    public int currentSectionID = 1;
    /// <summary>
    /// Maps a trimmed lowercase game ID to its quantity; per-item limits live here too, under
    /// "max_&lt;id&gt;" and "min_&lt;id&gt;".
    /// </summary>
    private Dictionary<string, int> inventory = new Dictionary<string, int>();
    /// <summary>
    /// Config pairs from "pickupConfig" tags, pushed into the config manager as temporary entries
    /// by loadCharacterConfig.
    /// </summary>
    private Dictionary<string, string> config = new Dictionary<string, string>();
    /// <summary>
    /// Every accepted record in the order it was applied; this list is what gets saved and what the
    /// reloads replay from.
    /// </summary>
    private BBArrayList tagHistory = new BBArrayList();
    /// <summary>
    /// Used as a set of tagIDs already applied; the stored value is always 1.
    /// </summary>
    private Dictionary<string, int> tagIds = new Dictionary<string, int>();
    public string playerName;
    private string mapPosition;
    public bool justLoaded;
    /// <summary>
    /// While false, delegates skip effects outside this object: achievement credit, the config
    /// push, mood persistence and the temporary-item purge.
    /// </summary>
    private bool notifyExternal;
    /// <summary>
    /// Maps a tag type to its handler; filled lazily by the first applyTag call.
    /// </summary>
    private Dictionary<string, Action<BBHashTable>> actionTable;
    public BBCharacter()
    {
        this.playerName = string.Empty;
        this.mapPosition = string.Empty;
        this.justLoaded = true;
        this.notifyExternal = true;
        this.actionTable = new Dictionary<string, Action<BBHashTable>>();
        // The initial name comes from the config manager's "default name" entry, so that singleton
        // is read during construction.
        this.playerName = BBConfigManager.instance.stringForKey("default name");
        this.justLoaded = true;
    }

    public Dictionary<string, int> inventoryDictionary()
    {
        // Returns the live dictionary, so changes made by the caller change the character
        // directly.
        return this.inventory;
    }

    public List<string> dumpTags()
    {
        List<string> list = new List<string>();
        for (int i = 0; i < this.tagHistory.Count; i++)
        {
            // Each line has the form "index: <i>::<JSON of the record>".
            list.Add(string.Concat(new object[] { "index: ", i, "::", BBJSONParser.JsonEncode(this.tagHistory[i]) }));
        }
        return list;
    }

    /// <summary>
    /// Replays the given records on top of the current history, then trims back to the latest
    /// section tag. Example: records [section 1, pickup a, section 2, pickup b] are all applied,
    /// then reloadCharacterAtTopOfSection replays indexes 0..2, so "pickup b" is dropped from both
    /// state and history. If the list contains no section tag, that trim does nothing, and the
    /// purge and config push never run.
    /// </summary>
    public void loadTags(BBArrayList tags)
    {
        if (tags != null)
        {
            this.notifyExternal = false;
            for (int i = 0; i < tags.Count; i++)
            {
                this.applyTag(tags[i] as BBHashTable);
            }
            this.reloadCharacterAtTopOfSection();
            this.notifyExternal = true;
        }
    }

    public BBArrayList archiveRepresentation()
    {
        // Returns the live history list, not a copy; saveToFile encodes this same list.
        return this.tagHistory;
    }

    private BBHashTable archiveFromConfigHash(System.Collections.Generic.Dictionary<string, string> itemTable)
    {
        BBHashTable table = new BBHashTable();
        foreach (string key in itemTable.Keys)
        {
            table[key] = itemTable[key];
        }
        return table;
    }

    private void dumpConfig()
    {
        foreach (string key in this.config.Keys)
        {
            UnityEngine.MonoBehaviour.print(key + "->" + this.config[key]);
        }
    }

    public string trimmedName()
    {
        // Removes every "The " and "the " anywhere in the name, not only a leading one: "The
        // Knight of the Vale" becomes "Knight of Vale".
        return this.playerName.Replace("The ", string.Empty).Replace("the ", string.Empty);
    }

    private BBHashTable archiveFromInventoryHash(System.Collections.Generic.Dictionary<string, int> itemTable)
    {
        BBHashTable table = new BBHashTable();
        foreach (string key in itemTable.Keys)
        {
            // Quantities are stored as strings in the archive table.
            table[key] = itemTable[key].ToString();
        }
        return table;
    }

    private string save()
    {
        return this.save(false);
    }

    private string save(bool saveStep)
    {
        // Whatever the argument, the history is written to the "autosave" document file and that
        // name is returned.
        this.saveToFile("autosave");
        return "autosave";
    }

    private void saveToFile(string fileName)
    {
        // The whole tag history is JSON-encoded and written into the document directory.
        BBSystemHelper.saveStringToFile(BBJSONParser.JsonEncode(this.tagHistory), BBSystemHelper.documentFilePath(fileName));
    }

    private string stepSaveName(int step)
    {
        return ("step_" + step);
    }

    private string saveFileToGoBack()
    {
        // Names the previous step's save; for example, stepsTaken 5 gives "step_4".
        return this.stepSaveName(this.stepsTaken - 1);
    }

    public void applyTag(BBHashTable record)
    {
        // A record with no string "type" is ignored entirely: it is not recorded and not
        // dispatched.
        string key = record["type"] as string;
        if (key != null)
        {
            // Checking Count is enough because a single fill adds every handler at once.
            if (this.actionTable.Count == 0)
            {
                this.fillActionTable();
            }
            // Config tags skip the tagID check, so a repeated config tag is always recorded and
            // reapplied.
            if ((key == "pickupConfig") || (key == "dropConfig"))
            {
                this.tagHistory.Add(record);
                this.actionTable[key](record);
            }
            else
            {
                if (record.ContainsKey("tagID"))
                {
                    string tagID = record["tagID"] as string;
                    if (this.tagIds.ContainsKey(tagID))
                    {
                        // A record whose tagID was already applied is neither recorded nor
                        // dispatched.
                        return;
                    }
                    this.tagIds[tagID] = 1;
                }
                // Records of an unknown type are still kept in the history, so they survive saves
                // and replays.
                this.tagHistory.Add(record);
                if (this.actionTable.ContainsKey(key))
                {
                    this.actionTable[key](record);
                }
                else
                {
                    UnityEngine.Debug.Log("character ignoring tag of type:" + key);
                    BBNotificationServer.instance.postNotification("BBCharacterStateDidChange");
                }
            }
        }
    }

    /// <summary>
    /// Leaves playerName, currentSectionID, lastCheckpoint and mapPosition untouched; a replay
    /// changes them only when it reaches a tag of that type.
    /// </summary>
    public void clearAll()
    {
        this.tagHistory.Clear();
        this.tagIds.Clear();
        this.inventory.Clear();
        this.config.Clear();
    }

    public void reloadCharacterAtTopOfSection()
    {
        if (this.tagHistory.Count != 0)
        {
           System.Collections.Generic.Stack<int> stack = this.indexesOfAllSectionTags();
            if (stack.Count != 0)
            {
                // The stack's top holds the highest index, so this goes back to the most recent
                // section tag.
                this.reloadCharacterFromIndex(stack.Peek());
            }
        }
    }

    public void reloadCharacterAtLastSection()
    {
        if (this.tagHistory.Count != 0)
        {
            System.Collections.Generic.Stack<int> stack = this.indexesOfAllSectionTags();
            // This needs at least two section tags. Example: with section tags at 3, 10 and 17, 17
            // is popped and the reload stops at index 10.
            if (stack.Count > 1)
            {
                stack.Pop();
                this.reloadCharacterFromIndex(stack.Peek());
            }
        }
    }

    public void reloadCharacterAtDeathpoint()
    {
        if (this.tagHistory.Count == 0)
        {
            return;
        }
        // When there is no deathpoint, the index comes back as 0, so the replay keeps only the
        // first record and that record's value is logged.
        int backToIndex = this.indexOfDeathpoint();
        BBHashTable tag = this.tagHistory[backToIndex] as BBHashTable;
        // The analytics call is queued as an idle action instead of running inline.
        IdleWorkQueue.addAction(delegate {
            CloudServices.logEvent("reloadAtDeathPoint", tag["value"] as string);
        });
        this.reloadCharacterFromIndex(backToIndex);
        int staminaRestore = BBConfigManager.instance.intForKey("undeath stamina restore");
        if (staminaRestore != 0)
        {
            // Runs after notifyExternal is restored, so the stamina pickup is recorded as a new
            // tag with external effects active.
            this.pickupItem(this.lifeID(), staminaRestore);
        }
    }

    public void reloadCharacterAtJumpback()
    {
        string checkpointName = BBConfigManager.instance.stringForKey("jumpback checkpoint name");
        int backToIndex = this.indexOfCheckpoint(checkpointName);
        // indexOfCheckpoint uses 0 to mean "not found", so a match at index 0 is also skipped
        // here.
        if (backToIndex != 0)
        {
            this.reloadCharacterFromIndex(backToIndex);
        }
     }

    public void reloadCharacterAtCheckpoint(string checkpointName)
    {
        // Has no not-found guard: an unknown name reloads to index 0, keeping only the first
        // record.
        int backToIndex = this.indexOfCheckpoint(checkpointName);
        this.reloadCharacterFromIndex(backToIndex);
     }

    /// <summary>
    /// The history is copied first because clearAll empties it. Records 0..backToIndex, inclusive,
    /// are then replayed through applyTag, which rebuilds tagHistory and tagIds. Every later record
    /// is discarded for good.
    /// </summary>
    private void reloadCharacterFromIndex(int backToIndex)
    {
        BBArrayList list = new BBArrayList();
        list.AddRange(this.tagHistory);
        this.clearAll();
        // Replaying with external effects off keeps achievements from being credited again.
        this.notifyExternal = false;
        for (int i = 0; i <= backToIndex; i++)
        {
            this.applyTag(list[i] as BBHashTable);
        }
        this.notifyExternal = true;
        // Runs only after notifyExternal is true again; before that point the purge would return
        // immediately.
        this.purgeTemporaryItems();
        this.loadCharacterConfig();
        // Mood is rebroadcast from PlayerPrefs, because replayed "pickupConfig" tags do not post
        // it.
        BBNotificationServer.instance.postNotification("BBMoodDidChange", PlayerPrefs.GetString("savedMood"));
    }

    private int indexOfCheckpoint(string checkpointName)
    {
        // Scans backward, so the most recent checkpoint with that name wins; 0 means none, which
        // cannot be told apart from a match at 0.
        for (int i = this.tagHistory.Count - 1; i >= 0; i--)
        {
            BBHashTable table = this.tagHistory[i] as BBHashTable;
            string type = table["type"] as string;
            string name = table["value"] as string;
            if ((name == checkpointName) && (type == "checkpoint"))
            {
                return i;
            }
        }
        return 0;
    }

    private int indexOfDeathpoint()
    {
        for (int i = this.tagHistory.Count - 1; i >= 0; i--)
        {
            string type = (this.tagHistory[i] as BBHashTable)["type"] as string;
            if (type == "deathpoint")
            {
                return i;
            }
        }
        return 0;
    }

    private System.Collections.Generic.Stack<int> indexesOfAllSectionTags()
    {
        System.Collections.Generic.Stack<int> stack = new System.Collections.Generic.Stack<int>();
        for (int i = 0; i < this.tagHistory.Count; i++)
        {
            string type = (this.tagHistory[i] as BBHashTable)["type"] as string;
            if (type == "section")
            {
                // Indexes are pushed in ascending order, so Peek returns the latest section.
                stack.Push(i);
            }
        }
        return stack;
    }

    public List<string> checkpointNames()
    {
        List<string> list = new List<string>();
        string jumpbackName = BBConfigManager.instance.stringForKey("jumpback checkpoint name");
        // Names are returned newest first, with the jumpback checkpoint left out; repeated names
        // stay in the list.
        for (int i = this.tagHistory.Count - 1; i >= 0; i--)
        {
            BBHashTable table = this.tagHistory[i] as BBHashTable;
            string type = table["type"] as string;
            if (type == "checkpoint")
            {
                string checkpointName = table["value"] as string;
                if (checkpointName != jumpbackName)
                {
                    list.Add(checkpointName);
                }
            }
        }
        return list;
    }

    public void loadCharacterConfig()
    {
        BBConfigManager.instance.addTempConfigEntries(this.config);
    }

    private void modItem(BBHashTable raw, int modifier)
    {
        string gameID = raw["gameID"] as string;
        string modifierID = raw["modifierID"] as string;
        // Example: a modifier item holding 3 with modifier -2 changes gameID by -6; a product of 0
        // changes nothing.
        int qty = this.inventoryItemQuantity(modifierID) * modifier;
        if (qty != 0)
        {
            this.changeItemQuantity(gameID, qty);
        }
    }

    /// <summary>
    /// Builds a record without a tagID, so these records are never deduplicated.
    /// </summary>
    public void applyTag(string tagType, string tagValue)
    {
        BBHashTable record = new BBHashTable();
        record["type"] = tagType;
        record["value"] = tagValue;
        this.applyTag(record);
    }

    private void handleEquals(string raw)
    {
        // For "Gold = 2+3", the left side becomes "gold" and the right side goes to BBFilter; any
        // text after a second '=' is ignored. The result is set directly and is not recorded as a
        // separate tag.
        string[] sides = raw.Split(new char[] { '=' });
        if (sides.Length >= 2)
        {
            string gameID = this.trimmedGameID(sides[0]);
            int qty = BBFilter.evaluateString(sides[1]);
            this.setItemQuantity(gameID, qty);
        }
        else
        {
            UnityEngine.Debug.Log("BAD EXPRESSION! " + raw);
        }
    }

    private void handleBlock(string raw)
    {
        string[] lines = raw.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            // Only empty lines are skipped; a line of spaces still reaches handleEquals and is
            // logged as a bad expression.
            if (lines[i].Length >= 1)
            {
                this.handleEquals(lines[i]);
            }
        }
    }

    private void handleIfStatement(string ifBlock, string thenBlock, string elseBlock)
    {
        // Only a result above 0 selects the then block; zero or a negative value runs the else
        // block.
        if (BBFilter.evaluateString(ifBlock) > 0)
        {
            this.handleBlock(thenBlock);
        }
        else
        {
            this.handleBlock(elseBlock);
        }
    }

    public void changeItem(string gameID, int qty)
    {
        // Converts a delta into an absolute "ingameSetQty" record, so a replay reproduces the same
        // value. Example: holding 4, changeItem(id, 3) records qty "7", which setItemQuantity then
        // clamps.
        qty += this.inventoryItemQuantity(gameID);
        BBHashTable record = new BBHashTable();
        record["type"] = "ingameSetQty";
        record["gameID"] = gameID;
        record["qty"] = qty.ToString();
        this.applyTag(record);
    }

    public void setItem(string gameID, int qty)
    {
        BBHashTable record = new BBHashTable();
        record["type"] = "ingameSetQty";
        record["gameID"] = gameID;
        record["qty"] = qty.ToString();
        this.applyTag(record);
    }

    /// <summary>
    /// Records a delta, so on replay it adds to whatever quantity exists at that point.
    /// </summary>
    public void pickupItem(string gameID, int qty)
    {
        BBHashTable record = new BBHashTable();
        record["type"] = "ingamePickup";
        record["gameID"] = gameID;
        record["qty"] = qty.ToString();
        this.applyTag(record);
    }

    private void pickupItemWithID(string gameID)
    {
        this.pickupItemWithID(gameID, 1);
    }

    private void pickupItemWithID(string gameID, int qty)
    {
        this.changeItemQuantity(gameID, qty);
    }

    private void dropItemWithID(string gameID, int qty)
    {
        this.changeItemQuantity(gameID, -qty);
    }

    private string trimmedGameID(string gameID)
    {
        return gameID.Trim().ToLower();
    }

    private void changeItemQuantity(string gameID, int qty)
    {
        int thisQty = qty;
        string trimmedID = this.trimmedGameID(gameID);
        // A missing item starts from 0, so the delta itself becomes the new quantity before
        // clamping.
        if (this.inventory.ContainsKey(trimmedID))
        {
            thisQty = this.inventory[trimmedID];
            thisQty += qty;
        }
        this.setItemQuantity(trimmedID, thisQty);
    }

    public int maxForGameID(string gameID)
    {
        return this.maxForTrimmedGameID(this.trimmedGameID(gameID));
    }

    public int maxForTrimmedGameID(string trimmedID)
    {
        if (this.inventory.ContainsKey(this.maxID(trimmedID)))
        {
            return this.inventory[this.maxID(trimmedID)];
        }
        // -1 means no upper limit.
        return -1;
    }

    public int minForGameID(string gameID)
    {
        return this.minForTrimmedGameID(this.trimmedGameID(gameID));
    }

    public int minForTrimmedGameID(string trimmedID)
    {
        if (this.inventory.ContainsKey(this.minID(trimmedID)))
        {
            return this.inventory[this.minID(trimmedID)];
        }
        // With no "min_" entry the floor is 0, which keeps quantities from going negative unless a
        // lower minimum is set.
        return 0;
    }

    private void setItemQuantity(string gameID, int thisQty)
    {
        this.setItemQuantity(gameID, thisQty, true);
    }

    private void setItemQuantity(string gameID, int thisQty, bool notify)
    {
        string trimmedID = this.trimmedGameID(gameID);
        int maxQty = this.maxForTrimmedGameID(trimmedID);
        // The max is applied first and the min second, so the min wins when it is higher. Example:
        // max 10 and min 2 turn a request of 15 into 10 and a request of -3 into 2.
        if ((maxQty >= 0) && (thisQty > maxQty))
        {
            thisQty = maxQty;
        }
        int minQty = this.minForTrimmedGameID(trimmedID);
        if (thisQty < minQty)
        {
            thisQty = minQty;
        }
        if (this.notifyExternal)
        {
            // Only a positive gain is credited. Example: holding 4 and setting 7 credits 3; a new
            // item is credited its full positive quantity.
            if (this.inventory.ContainsKey(trimmedID))
            {
                int gained = thisQty - this.inventory[trimmedID];
                if (gained > 0)
                {
                    BBAchievementController.instance.pickupItemWithID(gameID, gained);
                   }
            }
            else if (thisQty > 0)
            {
                BBAchievementController.instance.pickupItemWithID(gameID, thisQty);
            }
        }
        this.inventory[trimmedID] = thisQty;
        if (notify)
        {
            // The state-change notice is posted next frame rather than immediately.
            BBNotificationServer.instance.postNotificationNextFrame("BBCharacterStateDidChange");
        }
    }

    public int inventoryItemQuantity(string gameID)
    {
        string trimmedID = this.trimmedGameID(gameID);
        if (this.inventory.ContainsKey(trimmedID))
        {
            return this.inventory[trimmedID];
        }
        // A missing item reads as 0.
        return 0;
    }

   private void dumpInventory()
    {
    }

    private void useItem(string gameID)
    {
    }

    public string maxID(string gameID)
    {
        // Limits are ordinary inventory entries under this prefixed ID, so they can be set like
        // any other item.
        return ("max_" + gameID);
    }

    public string minID(string gameID)
    {
        return ("min_" + gameID);
    }

    public int maxLife()
    {
        // Returns 0 when there is no cap, unlike maxForGameID, which returns -1.
        return this.inventoryItemQuantity(this.maxID(this.lifeID()));
    }

    public int life()
    {
        return this.inventoryItemQuantity(this.lifeID());
    }

    public string lifeID()
    {
        // Stat IDs come from config, so life, attack and defend are read as ordinary inventory
        // quantities.
        return BBConfigManager.instance.stringForKey("character life statid");
    }

    public int attack()
    {
        return this.inventoryItemQuantity(this.attackID());
    }

    public string attackID()
    {
        return BBConfigManager.instance.stringForKey("character attack statid");
    }

    public int defend()
    {
        return this.inventoryItemQuantity(this.defendID());
    }

    public string defendID()
    {
        return BBConfigManager.instance.stringForKey("character defend statid");
    }

    public string luckID()
    {
        return BBConfigManager.instance.stringForKey("character luck statid");
    }

    public string weaponID()
    {
        return string.Empty;
    }

    private void refreshStats()
    {
    }

   private void purgeTemporaryItems()
    {
        if (this.notifyExternal)
        {
            BBBook book = BBBookController.instance.book;
            List<string> temporaryIDs = new List<string>();
            // IDs are gathered first because changing the dictionary while enumerating its Keys
            // would throw.
            foreach (string gameID in this.inventory.Keys)
            {
                if (book.isTemporaryID(gameID))
                {
                    temporaryIDs.Add(gameID);
                }
            }
            foreach (string gameID in temporaryIDs)
            {
                // Entries are set to 0 (then clamped up to any min) without a notice, not removed.
                this.setItemQuantity(gameID, 0, false);
            }
        }
    }

    private void setMapPosition(string raw)
    {
        this.mapPosition = raw;
    }

    private void stash()
    {
    }

    private void unstash()
    {
    }

    private void fillActionTable()
    {
        this.actionTable["pickupConfig"] = delegate (BBHashTable record) {
            string key = record["configKey"] as string;
            string value = record["configValue"] as string;
            // The value is always stored, but the config push and mood persistence happen only
            // outside replays; a reload pushes config once at the end instead.
            this.config[key] = value;
            if (this.notifyExternal)
            {
                this.loadCharacterConfig();
                if (key == "mood")
                {
                    PlayerPrefs.SetString("savedMood", value);
                    BBNotificationServer.instance.postNotification("BBMoodDidChange", value);
                   }
            }
        };
        this.actionTable["dropConfig"] = delegate (BBHashTable record) {
            string key = record["configKey"] as string;
            this.config.Remove(key);
            // Removal from the config manager happens even during a replay.
            BBConfigManager.instance.removeTempConfigEntry(key);
        };
        this.actionTable["ingamePickup"] = delegate (BBHashTable record) {
            string gameID = record["gameID"] as string;
            int qty = BBSystemHelper.intFromHashObject(record["qty"]);
            this.changeItemQuantity(gameID, qty);
        };
        this.actionTable["section"] = delegate (BBHashTable record) {
            // "section" tags update currentSectionID and are the anchors the section reloads look
            // for.
            this.currentSectionID = BBSystemHelper.intFromHashObject(record["value"]);
        };
        this.actionTable["ingameSetQty"] = delegate (BBHashTable record) {
            string gameID = record["gameID"] as string;
            int qty = BBSystemHelper.intFromHashObject(record["qty"]);
            this.setItemQuantity(gameID, qty);
        };
        this.actionTable["checkpoint"] = delegate (BBHashTable record) {
            this.lastCheckpoint = record["value"] as string;
        };
        this.actionTable["purgeTemporaryItems"] = delegate (BBHashTable record) {
            this.purgeTemporaryItems();
        };
        this.actionTable["name"] = delegate (BBHashTable record) {
            this.playerName = record["value"] as string;
        };
        this.actionTable["mapPosition"] = delegate (BBHashTable record) {
            this.setMapPosition(record["value"] as string);
        };
        this.actionTable["pickup"] = delegate (BBHashTable record) {
            // Unlike "ingamePickup", the game ID and quantity sit in a nested "value" table.
            BBHashTable table = record["value"] as BBHashTable;
            string gameID = table["gameID"] as string;
            int qty = BBSystemHelper.intFromHashObject(table["qty"]);
            this.changeItemQuantity(gameID, qty);
        };
        this.actionTable["drop"] = delegate (BBHashTable record) {
            BBHashTable table = record["value"] as BBHashTable;
            string gameID = table["gameID"] as string;
            // The sign is forced negative, so a qty of 3 or -3 both subtract 3.
            int qty = Mathf.Abs(BBSystemHelper.intFromHashObject(table["qty"])) * -1;
            this.changeItemQuantity(gameID, qty);
        };
        this.actionTable["equals"] = delegate (BBHashTable record) {
            // Only this record is stored; a replay evaluates the expression again.
            this.handleEquals(record["expression"] as string);
        };
        this.actionTable["ifStatement"] = delegate (BBHashTable record) {
            this.handleIfStatement(record["if"] as string, record["then"] as string, record["else"] as string);
        };
    }
}
