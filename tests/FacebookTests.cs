using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class FacebookTests {

	static void Tap(string label) {
		var display = new Display(TextWriter.Null);
		string screen = display.Render();
		Match m = Regex.Match(screen, @"^\[(\d+)\] " + Regex.Escape(label), RegexOptions.Multiline);
		Assert.True(m.Success, label + " is not on the screen:\n" + screen);
		EngineHost.Click(display.Tappables[int.Parse(m.Groups[1].Value) - 1]);
		EngineHost.Frames(150);
	}

	// Play's scenes online (a bookstore address, here an empty folder), signed out of the stand-in, at the raven.
	static void Online() {
		World.Fresh();
		BuildTimeConfig.args = new[] { "-bookURL", new Uri(Path.GetTempPath()).AbsoluteUri + "gamebook-empty-store/" };
		FB.Logout();
		FB.posts.Clear();
		FB.photos.Clear();
		World.Boot();
		Tap("Feed the Facebook raven");
	}

	[Fact]
	public void Scratch() {
		Online();
		Tap("Give The Ferryman");
		Tap("Ann Reed");
		Tap("Yes, give it");
		Console.Error.WriteLine("SEL " + UnityEngine.Object.FindObjectsOfType(typeof(BBSelectFacebookFriend)).Length + " TC " + UnityEngine.Object.FindObjectsOfType(typeof(BBFacebookTradeCard)).Length+ " SC " + UnityEngine.Object.FindObjectsOfType(typeof(BBShareCard)).Length);
		Console.Error.WriteLine(World.Screen());
	}
}
