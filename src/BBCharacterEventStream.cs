/*
 * Keeps an ordered list of event records, archives it under a "stream" key and walks backward
 * through it one section at a time. resetHistory puts the cursor on the last event. Each
 * nextSectionInHistory call then returns the events from the cursor back to and including the
 * nearest earlier "sectionVisit" record, in their original order, and moves the cursor to just
 * before that record. Call resetHistory before starting a walk.
 */
using System.Collections.Generic;

 public class BBCharacterEventStream
{
    /// <summary>
    /// Index of the next event to return in a backward walk; -1 once the walk is exhausted.
    /// </summary>
    private int historyIndex;
    public BBArrayList events = new BBArrayList();

     public void loadNewStream(BBHashTable archive)
    {
        // Replaces the current events; if the archive has no "stream" key, the list is left empty.
        this.events.Clear();
        if (archive.ContainsKey("stream"))
        {
            BBArrayList list = archive["stream"] as BBArrayList;
            for (int i = 0; i < list.Count; i++)
            {
                this.pushTag(list[i] as BBHashTable);
            }
        }
    }

    public void dumpStream()
    {
        for (int i = 0; i < this.events.Count; i++)
        {
            BBHashTable record = this.events[i] as BBHashTable;
            BBSystemHelper.debugBBHashTable(record);
        }
    }

    public BBHashTable archiveRepresentation()
    {
        BBHashTable table = new BBHashTable();
        // Stores the live events list, not a copy.
        table["stream"] = this.events;
        return table;
    }

     public void pushTag(BBHashTable tag)
    {
        this.events.Add(tag);
    }

     public List<int> sectionsVisited()
    {
        List<int> list = new List<int>();
        for (int i = 0; i < this.events.Count; i++)
        {
            BBHashTable table = this.events[i] as BBHashTable;
            string type = table["type"] as string;
            if (type == "sectionVisit")
            {
                list.Add(BBSystemHelper.intFromHashObject(table["value"]));
            }
        }
        return list;
    }

    public void resetHistory()
    {
        this.historyIndex = this.events.Count - 1;
    }

    /// <summary>
    /// Example: events [visit1, a, visit2, b, c] after a reset give [visit2, b, c] first (cursor at
    /// 1), then [visit1, a] (cursor at -1), then null. Events before the first visit come back as a
    /// last chunk with no visit record.
    /// </summary>
    public BBArrayList nextSectionInHistory()
    {
        if (this.historyIndex < 0)
        {
            return null;
        }
        BBArrayList list = new BBArrayList();
        for (int i = this.historyIndex; i >= 0; i--)
        {
            BBHashTable record = this.events[i] as BBHashTable;
            list.Insert(0, record);
            string type = record["type"] as string;
            if (type == "sectionVisit")
            {
                this.historyIndex = i - 1;
                return list;
            }
        }
        this.historyIndex = -1;
        return list;
    }

    /// <summary>
    /// Returns the first "sectionVisit" value in the list, or 0 when there is none.
    /// </summary>
    public static int sectionIDFromEvents(BBArrayList tokens)
    {
        for (int i = 0; i < tokens.Count; i++)
        {
            BBHashTable table = tokens[i] as BBHashTable;
            string type = table["type"] as string;
            if (type == "sectionVisit")
            {
                return BBSystemHelper.intFromHashObject(table["value"]);
            }
        }
        return 0;
    }
}
