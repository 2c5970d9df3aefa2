using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests {

	class Receiver : MonoBehaviour {
		public List<object> heard = new List<object>();
		void Ping() { heard.Add("ping"); }
		void Echo(object arg) { heard.Add(arg); }
	}

	[Fact]
	public void BootThroughPlaysScenesBootstrapsThePreCloudObjects() {
		// The boot runs 60 frames through the play scenes and has to end in mainScene with exactly
		// one config manager and no logged engine errors.
		World.Fresh();
		World.Boot(60);
		Assert.Equal("mainScene", Application.loadedLevelName);
		Assert.Single(GameObject.FindObjectsOfType(typeof(BBConfigManager)));
		Assert.NotNull(GameObject.Find("_SCENE_CONTROL"));
		// CloudController, first of the pre-cloud objects, has checked the network on its bootstrap.
		Assert.Equal("0", BBConfigManager.instance.stringForKey("internetIsAvailable"));
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void JsonDecodesToTheGamesCollectionsAndEncodesBack() {
		var decoded = BBJSONParser.JsonDecode("{\"a\":[1,2.5,\"x\",true,null],\"b\":{\"c\":-3e2}}") as BBHashTable;
		var list = decoded["a"] as BBArrayList;
		// Every JSON number decodes as a double, so 1 comes back as 1.0 and not as an int.
		Assert.Equal(new object[] { 1.0, 2.5, "x", true, null }, list.ToArray());
		Assert.Equal(-300.0, decoded.valueForKeyPath("b.c"));
		Assert.Null(decoded["missing"]);
		// A key path through a missing key yields null at any depth instead of throwing.
		Assert.Null(decoded.valueForKeyPath("b.missing.deeper"));
		var again = BBJSONParser.JsonDecode(BBJSONParser.JsonEncode(decoded)) as BBHashTable;
		Assert.Equal(list.ToArray(), (again["a"] as BBArrayList).ToArray());
		Assert.Equal("q\"\n\u00e9", BBJSONParser.JsonDecode("\"q\\\"\\n\\u00e9\""));
		// Truncated or malformed JSON, such as an unfinished object or an empty array slot,
		// decodes to null rather than throwing.
		Assert.Null(BBJSONParser.JsonDecode("{\"a\":"));
		Assert.Null(BBJSONParser.JsonDecode("[1,,2]"));
	}

	[Fact]
	public void NotificationsReachPrivateReceiversAndSkipDestroyedObservers() {
		World.Fresh();
		var server = new GameObject("server").AddComponent<BBNotificationServer>();
		Receiver kept = new GameObject("kept").AddComponent<Receiver>();
		Receiver gone = new GameObject("gone").AddComponent<Receiver>();
		foreach (Receiver r in new[] { kept, gone }) {
			server.addObserver(r.gameObject, "Ping");
			// Ping is registered twice per receiver, yet kept hears "ping" only once, so a
			// repeated registration must not double the delivery.
			server.addObserver(r.gameObject, "Ping");
			server.addObserver(r.gameObject, "Echo");
		}
		Object.Destroy(gone.gameObject);
		// The frame lets the Destroy take effect. The posts that follow then have to pass over the
		// dead observer without logging an error.
		EngineHost.Frame();
		server.postNotification("Ping");
		server.postNotification("Echo", "arg");
		// A name with no observers must post to nobody and raise no error.
		server.postNotification("NobodyHasThis");
		Assert.Equal(new object[] { "ping", "arg" }, kept.heard.ToArray());
		Assert.Empty(EngineHost.Errors);
	}

	[Fact]
	public void ConfigLooksUpTemporaryOverGameInAnyCase() {
		World.Fresh();
		var config = new GameObject("config").AddComponent<BBConfigManager>();
		var game = new BBHashTable();
		game["Mood"] = "calm";
		game["lives"] = "3";
		game["speed"] = "1.5";
		game["show back button"] = "yes";
		config.addGameConfigEntries(game);
		// The temporary entry is keyed "MOOD" while the game entry is "Mood". It still wins,
		// because keys match in any case.
		config.addTempConfigValueForKey("angry", "MOOD");
		Assert.Equal("angry", config.stringForKey("mood"));
		Assert.Equal(3, config.intForKey("LIVES"));
		Assert.Equal(1.5f, config.floatForKey("speed"));
		Assert.True(config.boolForKey("show back button"));
		Assert.False(config.boolForKey("missing"));
		Assert.Null(config.stringForKey("missing"));
		// A missing key reads as false, null and 0 from the bool, string and int getters.
		Assert.Equal(0, config.intForKey("missing"));
		config.resetTempConfig();
		Assert.Equal("calm", config.stringForKey("mood"));
	}
}
