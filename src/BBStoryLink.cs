/*
 * Wraps a story link record read from a hash table and decides whether a character may follow it.
 * The constructor reads content, conditions, sectionID and pickup data from the record.
 * updateStateForCharacter sets active and type: the link is active when free-read mode is on or
 * isActiveFor passes, and otherwise becomes a BLOCK. isActiveFor checks each condition through
 * checkRange, checkRequired or checkProhibited; the virtual methods let subclasses change the link
 * type or the activation rule.
 */
using UnityEngine;
using System;

public class BBStoryLink
{
    public BBHashTable record;
    public BBLinkType type;
    public int sectionID;
    public int linkID;
    public bool active;
    public string pickupGameID;
    public int pickupQty;
    public BBArrayList linkWords = new BBArrayList();
    private BBArrayList conditions = new BBArrayList();
    public string linkContent = "";
    public string delegateAction = "";

    public BBStoryLink(BBHashTable aRecord)
    {
        record = aRecord;
        // type starts as the active type; it only becomes BLOCK once updateStateForCharacter runs.
        type = activeLinkType();

        if (record["link"] != null)
        {
            linkContent = record["link"] as string;
        }

        if (record["conditions"] != null)
        {
            conditions.AddRange(record["conditions"] as BBArrayList);
        }

        if (record["sectionID"] != null)
        {
            // sectionID may arrive as a double, which is truncated, or as a numeric string, which
            // int.Parse reads and which throws if it is not a number.
            if (record["sectionID"] is double)
            {
                double sectionValue = (double)record["sectionID"];
                sectionID = (int)sectionValue;
            }
            else
            {
                sectionID = int.Parse(record["sectionID"] as string);
            }
        }

        if (record["gameID"] != null)
        {
            pickupGameID = record["gameID"] as string;
        }

        if (record["qty"] != null)
        {
            pickupQty = BBSystemHelper.intFromHashObject(record["qty"]);
        }
    }

    public virtual BBLinkType activeLinkType()
    {
        return BBLinkType.ARROW;
    }

    public bool isBlock()
    {
        if (type == BBLinkType.BLOCK) { return true; }
        return false;
    }

    public void updateStateForCharacter(BBCharacter character)
    {
        bool freeRead = false;
        // Free-read comes from either the saved preference being 1 or the config flag; either one
        // activates the link without checking conditions.
        if (PlayerPrefs.GetInt("BBFreeReadActive", 0) == 1)
        {
            freeRead = true;
        }
        if (BBConfigManager.instance.boolForKey("freeReadModeActive"))
        {
            freeRead = true;
        }

        if (isActiveFor(character) || freeRead)
        {
            type = activeLinkType();
            active = true;
        }
        else
        {
            type = BBLinkType.BLOCK;
            active = false;
        }
    }

    public virtual bool isActiveFor(BBCharacter character)
    {
        if (character == null) { return false; }
        // A null character always blocks the link; a link with no conditions is open to any
        // non-null character.
        if (conditions.Count == 0) { return true; }

        BBArrayList prohibitedResults = new BBArrayList();
        bool result;
        for (int i = 0; i < conditions.Count; i++)
        {
            BBHashTable condition = conditions[i] as BBHashTable;
            // A condition is judged by only its first present key, in the order range, required,
            // prohibited; others in the same entry are ignored.
            if (condition["range"] != null)
            {
                result = checkRange(condition["range"] as BBArrayList, character);
                if (!result) { return false; }
            }
            else if (condition["required"] != null)
            {
                result = checkRequired(condition["required"] as BBArrayList, character);
                if (!result) { return false; }
            }
            else if (condition["prohibited"] != null)
            {
                result = checkProhibited(condition["prohibited"] as BBArrayList, character);
                prohibitedResults.Add(result);
            }
        }

        // Prohibited conditions are combined: the link is blocked only when every one of them
        // fails, so one passing prohibited condition is enough.
        if (prohibitedResults.Count > 0)
        {
            bool allFailed = true;
            for (int i = 0; i < prohibitedResults.Count; i++)
            {
                bool passed = (bool)prohibitedResults[i];
                if (passed) { allFailed = false; }
            }
            if (allFailed) { return false; }
        }

        return true;
    }

    public bool checkRange(BBArrayList items, BBCharacter character)
    {
        for (int i = 0; i < items.Count; i++)
        {
            object item = items[i];
            // Exact type checks, so items that are neither string nor BBHashTable are skipped.
            if (item.GetType() == typeof(string))
            {
                if (character.inventoryItemQuantity(item as string) > 0) { return true; }
            }
            else if (item.GetType() == typeof(BBHashTable))
            {
                BBHashTable itemRecord = item as BBHashTable;
                string gameID = itemRecord["gameID"] as string;
                string qtyRange = itemRecord["qtyRange"] as string;
                // qtyRange uses "min..max" with both bounds inclusive; "2..5" passes for
                // quantities 2 through 5. A value without ".." throws when reading bounds[1].
                string[] bounds = qtyRange.Split(new string[] { ".." }, StringSplitOptions.None);
                int minQty = int.Parse(bounds[0]);
                int maxQty = int.Parse(bounds[1]);
                if (character.inventoryItemQuantity(gameID) >= minQty && character.inventoryItemQuantity(gameID) <= maxQty)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool checkRequired(BBArrayList items, BBCharacter character)
    {
        for (int i = 0; i < items.Count; i++)
        {
            object item = items[i];
            if (item.GetType() == typeof(string))
            {
                if (character.inventoryItemQuantity(item as string) > 0) { return true; }
            }
            else if (item.GetType() == typeof(BBHashTable))
            {
                BBHashTable itemRecord = item as BBHashTable;
                string gameID = itemRecord["gameID"] as string;
                // qty is turned into a string, so numeric and string record values are read the
                // same way.
                string qty = itemRecord["qty"] == null ? null : "" + itemRecord["qty"];
                // A value longer than two characters that starts with a non-digit is a comparison:
                // its first character is the operator and the rest is another item's gameID. "<X"
                // passes when this item's quantity is below the quantity of X.
                if (qty != null && qty.Length > 2 && !char.IsDigit(qty[0]))
                {
                    string comparator = qty.Substring(0, 1);
                    if (comparator == "<" || comparator == ">" || comparator == "=")
                    {
                        if (checkComparison(gameID, comparator, qty.Substring(1), character)) { return true; }
                    }
                }
                else
                {
                    // With no qty the item is required at least once; otherwise at least the
                    // parsed amount.
                    int requiredQty = 1;
                    if (qty != null)
                    {
                        requiredQty = int.Parse(qty);
                    }
                    if (character.inventoryItemQuantity(gameID) >= requiredQty) { return true; }
                }
            }
        }
        return false;
    }

    public bool checkComparison(string gameID, string comparator, string comparisonID, BBCharacter character)
    {
        int quantity = character.inventoryItemQuantity(gameID);
        int comparisonQuantity = character.inventoryItemQuantity(comparisonID);
        if (comparator == "=" && quantity == comparisonQuantity) { return true; }
        if (comparator == "<" && quantity < comparisonQuantity) { return true; }
        if (comparator == ">" && quantity > comparisonQuantity) { return true; }
        return false;
    }

    public bool checkProhibited(BBArrayList items, BBCharacter character)
    {
        for (int i = 0; i < items.Count; i++)
        {
            object item = items[i];
            if (item.GetType() == typeof(string))
            {
                // Holding any of the listed items fails the check; a plain string forbids any
                // quantity, a record forbids qty or more.
                if (character.inventoryItemQuantity(item as string) > 0) { return false; }
            }
            else if (item.GetType() == typeof(BBHashTable))
            {
                BBHashTable itemRecord = item as BBHashTable;
                string gameID = itemRecord["gameID"] as string;
                int prohibitedQty = int.Parse("" + itemRecord["qty"]);
                if (character.inventoryItemQuantity(gameID) >= prohibitedQty) { return false; }
            }
        }
        return true;
    }

    public void setDisplaySectionWithMap(BBHashTable sectionMap)
    {
    }

    public void applyLinkTagToCharacter()
    {
    }

    public virtual void applyEventToCharacter()
    {
    }
}
