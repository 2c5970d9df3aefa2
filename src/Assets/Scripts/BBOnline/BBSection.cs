/*
 * Holds a numbered section's ordered list of content chunks, which are hash tables. Chunks are
 * copied in from a supplied list, and when the "belrelin flat file format" config flag is on,
 * their short keys "t" and "v" are renamed to "type" and "value" in place. The class also builds
 * two ready-made chunks: a "clearline" marker and a "filter" chunk that carries a value.
 */
using System.Collections.Generic;
using UnityEngine;

public class BBSection
{
	public int displayID = 0;
	public int sectionID = 0;
	public bool randomizeSections = true;
	public BBArrayList contentChunks = new BBArrayList();
	
	public BBSection(int anID, BBArrayList chunks)
	{
		sectionID = anID;
		randomizeSections = false;
		displayID = sectionID;
		reparseContent(chunks);
    }
    
    /// <summary>
    /// A null or empty list returns before Clear, so the old chunks stay. The hash tables are added
    /// as the same objects, so the key renaming also changes the caller's list entries.
    /// </summary>
    public void reparseContent(BBArrayList newChunks)
    {
		if (newChunks == null || newChunks.Count == 0) { return; }
		contentChunks.Clear();
		bool useBFF = BBConfigManager.instance.boolForKey("belrelin flat file format");
		for (int i = 0; i < newChunks.Count; i++)
		{
			BBHashTable processed = newChunks[i] as BBHashTable;
			if (useBFF)
			{
				uncompressChunk("t","type",processed);
				uncompressChunk("v","value",processed);
			}
            contentChunks.Add(processed);
        }
    }
    
    /// <summary>
    /// If the short key is present, its value moves under the long key and replaces any value
    /// already there; for example {"t":"text"} becomes {"type":"text"}.
    /// </summary>
    public void uncompressChunk(string shortKey, string longKey, BBHashTable chunk)
    {
		if (!chunk.ContainsKey(shortKey)) { return; }
		chunk[longKey] = chunk[shortKey];
		chunk.Remove(shortKey);
    }
    
    public void applyConfigs()
    {
	}

    public BBHashTable clearlineTag()
	{
	    BBHashTable newChunk = new BBHashTable();
	    newChunk["type"] = "clearline";
		return newChunk;
    }

	public BBHashTable filterTag(string filter)
	{
	    BBHashTable newChunk = new BBHashTable();
	    newChunk["type"] = "filter";
	    newChunk["value"] = filter;
		return newChunk;
	}
}
