// Stand-in for App42 storage: JSON documents kept per collection in app42/<db>/<collection>.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace com.shephertz.app42.paas.sdk.csharp.storage {
	public class StorageService {
		internal StorageService() {}

		public void InsertJSONDocument(string dbName, string collectionName, string json, App42CallBack callBack) {
			Run(dbName, collectionName, callBack, docs => {
				string id = Guid.NewGuid().ToString("N");
				docs[id] = JsonNode.Parse(json).AsObject();
				return new List<string> { id };
			});
		}

		// Matches the documents whose top-level key has the value.
		public void FindDocumentByKeyValue(string dbName, string collectionName, string key, string value, App42CallBack callBack) {
			Run(dbName, collectionName, callBack, docs => docs.Where(d => Matches(d.Value[key], value)).Select(d => d.Key).ToList());
		}

		public void UpdateDocumentByDocId(string dbName, string collectionName, string docId, string json, App42CallBack callBack) {
			Run(dbName, collectionName, callBack, docs => {
				if (!docs.ContainsKey(docId)) {
					return new List<string>();
				}
				docs[docId] = JsonNode.Parse(json).AsObject();
				return new List<string> { docId };
			});
		}

		static bool Matches(JsonNode node, string value) {
			return node != null && (node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString()) == value;
		}

		static void Run(string dbName, string collectionName, App42CallBack callBack, Func<JsonObject, List<string>> request) {
			ServiceAPI.Answer(callBack, () => {
				string path = ServiceAPI.DataFile(dbName, collectionName + ".json");
				JsonObject docs = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
				List<string> ids = request(docs);
				if (ids.Count == 0) {
					throw new App42Exception("No document found in " + dbName + "/" + collectionName);
				}
				File.WriteAllText(path, docs.ToJsonString());
				return new Storage(ids.Select(id => new Storage.JSONDocument(id, docs[id].ToJsonString())).ToList());
			});
		}
	}

	public class Storage {
		readonly List<JSONDocument> docs;
		internal Storage(List<JSONDocument> docs) { this.docs = docs; }
		public IList<JSONDocument> GetJsonDocList() { return docs; }

		public class JSONDocument {
			readonly string docId, json;
			internal JSONDocument(string docId, string json) { this.docId = docId; this.json = json; }
			public string GetJsonDoc() { return json; }
			public string GetDocId() { return docId; }
		}
	}
}
