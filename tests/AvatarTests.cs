using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class AvatarTests {
	readonly ITestOutputHelper o;
	public AvatarTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Debug1() {
		World.Fresh();
		World.Boot();
		BBMasterLayout.instance.loadSection(61);
		EngineHost.Frames(150);
		var c = (BBAvatarColorChooser)Object.FindObjectOfType(typeof(BBAvatarColorChooser));
		o.WriteLine("avatar " + Object.FindObjectOfType(typeof(BBAvatarBodySprite)));
		o.WriteLine("colors " + BBColorPicker.instance.primaryColors.Count);
		o.WriteLine("q2 " + c.quad2.colorA + " sec " + c.sectionID);
		c.faceWasClicked(c.quad2);
		o.WriteLine("red0 " + BBGameController.instance.character.inventoryItemQuantity("AvatarPrimaryRed"));
		EngineHost.Frames(5);
		o.WriteLine("red " + BBGameController.instance.character.inventoryItemQuantity("AvatarPrimaryRed"));
		EngineHost.Frames(150);
		o.WriteLine(World.Screen());
	}
}
