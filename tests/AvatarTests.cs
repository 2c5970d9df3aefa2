using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static World;

public class AvatarTests {

	// A palette colour as the colour items hold it (0-255).
	static Color InItems(Color c) {
		// The casts drop fractions rather than round them.
		return new Color((int)(c.r * 255), (int)(c.g * 255), (int)(c.b * 255));
	}

	/// <summary>
	/// The colour items hold 0-255, not the 0-1 of Color.
	/// </summary>
	static Color Stored(string prefix) {
		return new Color(Character.inventoryItemQuantity(prefix + "Red"), Character.inventoryItemQuantity(prefix + "Green"), Character.inventoryItemQuantity(prefix + "Blue"));
	}

	[Fact]
	public void BodyAndHeadSpritesFollowPowerGenderLookAndColours() {
		World.Start();
		Read(60);
		Assert.Equal("HeroGenETSFemale1.psd", Find<BBAvatarHeadSprite>().mySprite.spriteName);
		Tap("Gender");
		Tap("Power");
		Tap("Power");
		Tap("Look");
		Tap("Look");
		BBAvatarBodySprite avatar = Find<BBAvatarBodySprite>();
		Assert.Equal("HeroGenEBMale", avatar.head.atlas.name);
		Assert.Equal("head3", avatar.head.spriteName);
		Assert.Equal("body", avatar.body.spriteName);
		Assert.Equal("HeroGenEBMale3", avatar.incognito.spriteName);
		Assert.True(avatar.energyBallMale.activeSelf);
		Assert.False(avatar.energyBallFemale.activeSelf);
		Assert.Equal(BBAvatarImage.primaryColor(), avatar.body.material.GetColor("_ColorA"));
		Assert.Equal(BBAvatarImage.secondaryColor(), avatar.head.material.GetColor("_ColorB"));
		Assert.Equal("HeroGenEBMale3.psd", Find<BBAvatarHeadSprite>().mySprite.spriteName);
	}

	[Fact]
	public void ChoosingPowerAndGenderShowsTheMatchingAvatarPrefab() {
		World.Start();
		Read(60);
		Assert.Contains("Female hero, ETS power", World.Screen());
		Tap("Power");
		Assert.Contains("Female hero, psionic power", World.Screen());
		Tap("Gender");
		string screen = World.Screen();
		Assert.Contains("Male hero, psionic power", screen);
		Assert.DoesNotContain("Female hero", screen);

		Read(64);
		Transform hero = GameObject.Find("AvatarPanel/Hero").transform;
		Assert.Equal("malePSI(Clone)", hero.GetChild(0).name);
		Assert.Contains("Male hero, psionic power", World.Screen());
		Read(1);
		Assert.Equal(0, hero.childCount);
		Assert.DoesNotContain("Male hero", World.Screen());
	}

	[Fact]
	public void PaletteGivesRandomStartingColoursThatTheAvatarWears() {
		World.Start();
		Assert.Equal(new Color(1f, 0f, 0f), BBColorPicker.primary(1));
		Assert.Equal(new Color(0f, 0f, 0f), Stored("AvatarPrimary"));
		Read(60);
		Assert.Contains(BBColorPicker.instance.primaryColors, c => InItems(c) == Stored("AvatarPrimary"));
		Assert.Contains(BBColorPicker.instance.secondaryColors, c => InItems(c) == Stored("AvatarSecondary"));
		Material suit = GameObject.Find("HeroCreatePanel/Avatar").GetComponentsInChildren<BBSetShaderColors>()[0].GetComponent<UISprite>().material;
		Assert.Equal(BBAvatarImage.primaryColor(), suit.GetColor("_ColorA"));
		Assert.Equal(BBAvatarImage.secondaryColor(), suit.GetColor("_ColorB"));
	}

	[Fact]
	public void TappingASwatchStoresItsColoursAndTurnsToTheChoosersSection() {
		World.Start();
		Read(61);
		Tap("Swatch 2");
		Assert.Equal(new Color(255f, 0f, 0f), Stored("AvatarPrimary"));
		Assert.Contains("Your main colour is red 255 green 0 blue 0", World.Screen());

		Tap("Swatch 3");
		Assert.Equal(new Color(255f, 0f, 0f), Stored("AvatarPrimary"));
		Assert.Equal(new Color(255f, 128f, 0f), Stored("AvatarSecondary"));
		Assert.Contains("Every hero needs a name.", World.Screen());
		Assert.NotNull(FaceFactoryCamera.instance.faceCache);
	}

	[Fact]
	public void ItemPickerCyclesTheLooks() {
		World.Start();
		Read(60);
		Assert.Contains("\nLook 1\n", World.Screen());
		for (int look = 2; look <= 6; look++) {
			Tap("Look");
			string screen = World.Screen();
			Assert.Contains("\nLook " + ((look - 1) % 5 + 1) + "\n", screen);
			Assert.Single(Regex.Matches(screen, "^Look ", RegexOptions.Multiline));
		}
	}

	// The names that the option blocks on the page offer.
	static string[] Names() {
		var names = new System.Collections.Generic.List<string>();
		foreach (BBOptionBlock option in Object.FindObjectsOfType(typeof(BBOptionBlock))) {
			names.Add(option.label.theMesh.text);
		}
		Assert.Contains("None of these!", names);
		// The reroll option is dropped so that only the offered names are counted.
		names.Remove("None of these!");
		return names.ToArray();
	}

	[Fact]
	public void AutoNamerOffersFourNamesAndARerollAndTheChoiceShowsAsPlayerName() {
		World.Start();
		Read(63);
		Assert.Equal(4, Names().Length);
		Tap("None of these!");
		string[] names = Names();
		Assert.Equal(4, names.Length);
		Assert.DoesNotContain("Meet your hero", World.Screen());
		Tap(names[2]);
		Assert.Equal(names[2], Character.playerName);
		Tap("Meet your hero");
		Assert.Contains("Your hero " + Character.trimmedName() + " is ready.", World.Screen());
	}

	[Fact]
	public void CosmeticsBobPulseAndTheWorkspaceRemovesItself() {
		World.Start();
		Assert.Empty(GameObject.Find("HeroCreatePanel").GetComponentsInChildren<Workspace>(true));
		Character.setItem("AvatarMale", 1);
		Character.setItem("AvatarEnergyBlast", 1);
		EngineHost.Frames(2);
		BBAvatarBodySprite avatar = Find<BBAvatarBodySprite>();
		Transform ball = avatar.energyBallMale.transform;
		Vector3 scale = ball.localScale;
		EngineHost.Frames(10);
		Assert.NotEqual(scale, ball.localScale);
		Assert.False(avatar.holder.GetComponent<BBFloaty>().enabled);

		Character.setItem("AvatarEnergyBlast", 0);
		EngineHost.Frames(10);
		Assert.True(avatar.holder.GetComponent<BBFloaty>().enabled);
		Assert.NotEqual(0f, avatar.holder.transform.localPosition.y);

		Read(61);
		Transform selection = Find<BBColorPickerSelection>().transform;
		Vector3 first = Find<BBAvatarColorChooser>().quad1.transform.localPosition;
		// The selection takes the first swatch's x and y but keeps its own z.
		Assert.Equal(new Vector3(first.x, first.y, selection.localPosition.z), selection.localPosition);
		BBPulsate pulse = selection.GetComponent<BBPulsate>();
		// Halfway through the pulse the scale must be above 1.1.
		pulse.lerpValue = 0.5f;
		EngineHost.Frames(1);
		Assert.True(selection.localScale.x > 1.1f);
	}

	[Fact]
	public void PaletteWrapsAndReadsColoursByNameOrValue() {
		World.Start();
		BBColorPicker palette = BBColorPicker.instance;
		Assert.Equal(BBColorPicker.primary(1), BBColorPicker.primary(palette.primaryColors.Count * 2 + 1));
		Assert.Equal(new Color(1f, 0.501961f, 0f), palette.colorWithString("Tangerine"));
		Assert.Equal(new Color(0.25f, 0.5f, 0.75f), palette.colorWithString("Dusk 0.25,0.5,0.75"));
		Assert.Equal(Color.white, palette.colorWithString("Dusk"));
	}

	[Fact]
	public void EachChooserVisitShowsTheNextNineColours() {
		World.Start();
		Read(61);
		BBAvatarColorChooser chooser = Find<BBAvatarColorChooser>();
		Assert.Equal(BBColorPicker.primary(8), chooser.quad9.colorA);
		Assert.Equal(9, Character.inventoryItemQuantity("primaryColorIndex"));
		Read(61);
		chooser = Find<BBAvatarColorChooser>();
		Assert.Equal(BBColorPicker.primary(9), chooser.quad1.colorA);
		Assert.Equal(Color.gray, chooser.quad1.colorB);
	}

	[Fact]
	public void PickerDropsTheOtherItemsOfItsSetAndShowItemCanInvert() {
		World.Start();
		Read(60);
		Tap("Power");
		Tap("Power");
		Tap("Power");
		Assert.Equal(1, Character.inventoryItemQuantity("AvatarStrength"));
		Assert.Equal(0, Character.inventoryItemQuantity("AvatarETS") + Character.inventoryItemQuantity("AvatarPsionic") + Character.inventoryItemQuantity("AvatarEnergyBlast"));

		BBShowItem mask = GameObject.Find("HeroCreatePanel/Avatar").GetComponentsInChildren<BBShowItem>()[0];
		Assert.False(mask.GetComponent<UISprite>().enabled);
		// With invert, the same item status shows the sprite it hid.
		mask.invert = true;
		mask.SendMessage("updateItemStatus");
		Assert.True(mask.GetComponent<UISprite>().enabled);
	}
}
