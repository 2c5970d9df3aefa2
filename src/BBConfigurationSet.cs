/*
 * Stores configuration values under case-insensitive keys: every key is lowercased on write and on
 * lookup, so "Foo" and "foo" share one entry. Entries can come from JSON, string dictionaries,
 * hash tables or other sets, and later writes overwrite earlier ones with the same key.
 */
using System.Collections.Generic;

public class BBConfigurationSet
{
    public Dictionary<string, object> configTable = new Dictionary<string, object>();

     public BBConfigurationSet()
    {
    }

    public BBConfigurationSet(string rawJSON)
    {
        this.loadConfig(rawJSON);
    }

    public object this[string key]
    {
        get
        {
            // A missing key throws KeyNotFoundException here, while configForKey returns null
            // instead.
            return this.configTable[key.ToLower()];
        }
        set
        {
            this.configTable[key.ToLower()] = value;
        }
    }

     public void addEntriesFromDictionary(Dictionary<string, string> otherSet)
    {
        foreach (string key in otherSet.Keys)
        {
            this.configTable[key.ToLower()] = otherSet[key];
        }
    }

    public void addEntriesFromHashTable(BBHashTable otherSet)
    {
        foreach (string key in otherSet.Keys)
        {
            this.configTable[key.ToLower()] = otherSet[key];
        }
    }

    public void addEntriesFromSet(BBConfigurationSet otherSet)
    {
        foreach (string key in otherSet.configTable.Keys)
        {
            // The source's keys are lowercased again because its configTable is public and may
            // hold mixed-case keys.
            this.configTable[key.ToLower()] = otherSet.configTable[key];
        }
    }

     public bool containsKey(string key)
    {
        return this.configTable.ContainsKey(key.ToLower());
    }

    public void removeConfigForKey(string key)
    {
        this.configTable.Remove(key.ToLower());
    }

     public void setConfigForKey(object config, string key)
    {
        this.configTable[key.ToLower()] = config;
    }

     public object configForKey(string key)
    {
        if (this.configTable.ContainsKey(key.ToLower()))
        {
            return this.configTable[key.ToLower()];
        }
        return null;
    }

     public void loadConfig(string rawJSON)
    {
        // The explicit cast throws if the decoded top-level value is some other type. Keys from
        // the JSON are merged in, and existing keys not present in the JSON are kept.
        BBHashTable table = (BBHashTable) BBJSONParser.JsonDecode(rawJSON);
        foreach (string key in table.Keys)
        {
            this.configTable[key.ToLower()] = table[key];
        }
    }
}
