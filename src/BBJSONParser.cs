/*
 * Decodes JSON with a small recursive reader. value looks at the next non-space character and
 * returns objects as BBHashTable, arrays as BBArrayList, numbers as double, and strings, booleans
 * and null directly, calling itself for nested values. JsonDecode treats any exception, or text
 * left after the value, as failure and returns null. Encoding walks a value the other way, writing
 * dictionaries and lists recursively and any other type as its quoted string form.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text;

// JSON to BBHashTable / BBArrayList / double / bool / string / null, and back.
public static class BBJSONParser {
	
	class Reader {
		string s;
		/// <summary>
		/// i is the read position that peek, expect, text and value all advance as they consume
		/// characters.
		/// </summary>
		int i;
		
		public Reader(string json){ s = json; }
		
		/// <summary>
		/// peek moves i past whitespace but leaves the character it returns unread; at the end it
		/// returns '\0'.
		/// </summary>
		char peek(){
			while(i < s.Length && char.IsWhiteSpace(s[i])) i++;
			return i < s.Length ? s[i] : '\0';
		}
		
		/// <summary>
		/// A '\0' character inside the text also peeks as '\0', so i is checked too.
		/// </summary>
		public bool atEnd(){ return peek() == '\0' && i == s.Length; }
		
		void expect(string word){
			if(string.CompareOrdinal(s, i, word, 0, word.Length) != 0) throw new FormatException();
			i += word.Length;
		}
		
		public object value(){
			char c = peek();
			switch(c){
				case '{':
					i++;
					BBHashTable table = new BBHashTable();
					if(peek() == '}'){ i++; return table; }
					while(true){
						if(peek() != '"') throw new FormatException();
						string key = text();
						if(peek() != ':') throw new FormatException();
						i++;
						// A repeated key keeps the last value read.
						table[key] = value();
						c = peek();
						// The character just peeked, a comma or the closer, is consumed here.
						i++;
						// After a comma the loop demands a quoted key, so a trailing comma as in
						// {"a":1,} fails.
						if(c == '}') return table;
						if(c != ',') throw new FormatException();
					}
				case '[':
					i++;
					BBArrayList list = new BBArrayList();
					if(peek() == ']'){ i++; return list; }
					while(true){
						list.Add(value());
						c = peek();
						i++;
						if(c == ']') return list;
						if(c != ',') throw new FormatException();
					}
				case '"': return text();
				case 't': expect("true"); return true;
				case 'f': expect("false"); return false;
				case 'n': expect("null"); return null;
			}
			int start = i;
			while(i < s.Length && "+-.0123456789eE".IndexOf(s[i]) >= 0) i++;
			return double.Parse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		}
		
		string text(){
			StringBuilder sb = new StringBuilder();
			i++;
			while(true){
				// An unclosed string runs past the end and throws, which JsonDecode turns into
				// null.
				char c = s[i++];
				if(c == '"') return sb.ToString();
				if(c != '\\'){ sb.Append(c); continue; }
				c = s[i++];
				switch(c){
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.AllowHexSpecifier)); i += 4; break;
					// Other escapes, such as \" \\ and \/, give the character itself.
					default: sb.Append(c); break;
				}
			}
		}
	}
	
	// null when the text is not JSON
	public static object JsonDecode(string json){
		if(json == null) return null;
		try {
			Reader reader = new Reader(json);
			object result = reader.value();
			// Text after the value, as in "1 2", makes the whole decode null.
			return reader.atEnd() ? result : null;
		} catch(Exception) {
			return null;
		}
	}
	
	public static string JsonEncode(object value){
		StringBuilder sb = new StringBuilder();
		encode(value, sb);
		return sb.ToString();
	}
	
	static void encode(object value, StringBuilder sb){
		if(value == null){
			sb.Append("null");
		} else if(value is bool){
			sb.Append((bool)value ? "true" : "false");
		} else if(value is double){
			// The "R" format writes enough digits for the same double to be read back.
			sb.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
		} else if(value is float){
			sb.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
		} else if(value is int || value is long){
			// int and long are written bare; other numeric types, such as decimal, fall to the
			// quoted string branch.
			sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
		} else if(value is IDictionary){
			sb.Append('{');
			bool first = true;
			foreach(DictionaryEntry entry in (IDictionary)value){
				if(!first) sb.Append(',');
				first = false;
				encodeString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), sb);
				sb.Append(':');
				encode(entry.Value, sb);
			}
			sb.Append('}');
		} else if(value is IList){
			sb.Append('[');
			IList list = (IList)value;
			for(int i = 0; i < list.Count; i++){
				if(i > 0) sb.Append(',');
				encode(list[i], sb);
			}
			sb.Append(']');
		} else {
			encodeString(Convert.ToString(value, CultureInfo.InvariantCulture), sb);
		}
	}
	
	static void encodeString(string s, StringBuilder sb){
		sb.Append('"');
		foreach(char c in s){
			switch(c){
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if(c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
			}
		}
		sb.Append('"');
	}
}
