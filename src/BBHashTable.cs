using System.Collections;
using System.Collections.Generic;

// String-keyed table; a missing key reads null.
public class BBHashTable : Hashtable {
	
	// string hash codes change from run to run; a fixed hash keeps the key order the same on every run
	class FixedHash : IEqualityComparer {
		public new bool Equals(object a, object b){ return object.Equals(a, b); }
		public int GetHashCode(object key){
			string s = key as string;
			if(s == null) return key.GetHashCode();
			int h = 17;
			foreach(char c in s) h = h * 31 + c;
			return h;
		}
	}
	static FixedHash fixedHash = new FixedHash();
	
	public BBHashTable() : base(fixedHash) {}
	
	public new List<string> Keys {
		get {
			List<string> keys = new List<string>();
			foreach(object key in base.Keys) keys.Add(key as string);
			return keys;
		}
	}
	
	public object valueForKeyPath(string keyPath){
		object value = this;
		foreach(string key in keyPath.Split('.')){
			IDictionary table = value as IDictionary;
			if(table == null) return null;
			value = table[key];
		}
		return value;
	}
	
	public void addEntries(BBHashTable otherTable){
		if(otherTable == null) return;
		foreach(DictionaryEntry entry in otherTable) this[entry.Key] = entry.Value;
	}
}
