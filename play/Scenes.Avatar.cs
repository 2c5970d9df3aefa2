/*
 * Builds the avatar objects under the control object and the avatar blocks. The eight atlases made
 * for the sprite avatar are handed on to the eight hero prefabs, so each hero uses the art of its
 * own gender and power. The hero prefabs, the two colour choosers, the namer and the showPanel and
 * showAvatar blocks are registered together through AddPrefabs, and the palette is queued in
 * preCloud. Choosers fill their fields by reflection, so each chooser type must declare public
 * fields named holder and quad1 to quad9.
 */
using System.Collections.Generic;
using UnityEngine;

// Avatar creation: the colour palette; the hero-create panel (gender, power and look pickers over the avatar prefab
// of that gender and power); the avatar panel (the tinted sprite avatar, and the avatar prefab it makes when a
// showAvatar block moves it in); the primary and secondary colour chooser blocks; the auto-namer block; the blocks
// of the showPanel and showAvatar chunks.
public static partial class Scenes {

	static void AddAvatar(GameObject control, List<GameObject> preCloud) {
		GameObject palette = Child(control, "ColorPicker");
		palette.AddComponent<BBColorPicker>();
		preCloud.Add(palette);

		GameObject avatarPanel = Child(control, "AvatarPanel");
		// Set up by hand rather than through Mover: it comes in from the left and is parked 2000
		// units off to that side. It doesn't move out on a click and leaves the blackout alone.
		BBPanelMover mover = avatarPanel.AddComponent<BBPanelMover>();
		mover.transitionType = BBTransitionType.fromLeft;
		mover.parkingSpot = new Vector3(-2000f, 0f, 0f);
		mover.moveOutOnClick = false;
		mover.handleBlackout = false;
		// The prefabulator puts the avatar prefab it makes under the Hero child.
		avatarPanel.AddComponent<BBAvatarPrefabulator>().avatarParent = Child(avatarPanel, "Hero");
		BBAvatarBodySprite avatar = Child(avatarPanel, "Avatar").AddComponent<BBAvatarBodySprite>();
		avatar.holder = Child(avatar.gameObject, "Holder");
		avatar.holder.AddComponent<BBFloaty>();
		avatar.head = Child(avatar.holder, "Head").AddComponent<UISprite>();
		avatar.body = Child(avatar.holder, "Body").AddComponent<UISprite>();
		avatar.incognito = Child(avatar.holder, "Incognito").AddComponent<UISprite>();
		// The incognito sprite and both energy balls start inactive, so Display shows none of them
		// at first.
		avatar.incognito.gameObject.SetActive(false);
		avatar.energyBallMale = EnergyBall(avatar.holder, "EnergyBallMale");
		avatar.energyBallFemale = EnergyBall(avatar.holder, "EnergyBallFemale");
		avatar.femaleETSAtlas = Atlas("HeroGenETSFemale");
		avatar.femalePSIAtlas = Atlas("HeroGenPSIFemale");
		avatar.femaleEBAtlas = Atlas("HeroGenEBFemale");
		avatar.femaleSSAtlas = Atlas("HeroGenSSFemale");
		avatar.maleETSAtlas = Atlas("HeroGenETSMale");
		avatar.malePSIAtlas = Atlas("HeroGenPSIMale");
		avatar.maleEBAtlas = Atlas("HeroGenEBMale");
		avatar.maleSSAtlas = Atlas("HeroGenSSMale");
		Child(avatarPanel, "FaceFactoryCamera").AddComponent<Camera>().gameObject.AddComponent<FaceFactoryCamera>();

		GameObject panel = Child(control, "HeroCreatePanel");
		Mover(panel, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		// Reads back the BBPanelMover the panel carries after Mover, so this line must come after
		// that call.
		panel.GetComponent<BBPanelMover>().handleBlackout = false;
		BBHeroCreatePanel create = panel.AddComponent<BBHeroCreatePanel>();
		create.avatarParent = Child(panel, "Avatar");
		// Each hero reuses the atlas of the same gender and power assigned just above, so those
		// assignments must come first.
		create.femaleETSPrefab = Hero("femaleETS", "Female hero, ETS power", avatar.femaleETSAtlas);
		create.femalePsiPrefab = Hero("femalePSI", "Female hero, psionic power", avatar.femalePSIAtlas);
		create.femaleEnergyPrefab = Hero("femaleEnergy", "Female hero, energy blast power", avatar.femaleEBAtlas);
		create.femaleStrengthPrefab = Hero("femaleStrength", "Female hero, strength power", avatar.femaleSSAtlas);
		create.maleETSPrefab = Hero("maleETS", "Male hero, ETS power", avatar.maleETSAtlas);
		create.malePsiPrefab = Hero("malePSI", "Male hero, psionic power", avatar.malePSIAtlas);
		create.maleEnergyPrefab = Hero("maleEnergy", "Male hero, energy blast power", avatar.maleEBAtlas);
		create.maleStrengthPrefab = Hero("maleStrength", "Male hero, strength power", avatar.maleSSAtlas);
		// The Look item IDs, AvatarLook1 to AvatarLook5, match the itemIDs that Hero gives each
		// prefab's looks.
		Picker(panel, "Gender", "AvatarFemale", "AvatarMale");
		Picker(panel, "Power", "AvatarETS", "AvatarPsionic", "AvatarEnergyBlast", "AvatarStrength");
		Picker(panel, "Look", "AvatarLook1", "AvatarLook2", "AvatarLook3", "AvatarLook4", "AvatarLook5");
		// Added and then deactivated, so the random-colour script stays asleep until something
		// turns the object on.
		Child(panel, "StartingColors").AddComponent<BBSetRandomColor>().gameObject.SetActive(false);
		Child(panel, "Workspace").AddComponent<Workspace>();

		GameObject namer = BlockPrefab("autoname");
		// The as cast gives null if heroNames is missing or isn't a TextAsset.
		namer.AddComponent<BBAutoNamer>().rawNamesCSV = Resources.Load("heroNames") as TextAsset;
		AddPrefabs(control,
			create.femaleETSPrefab, create.femalePsiPrefab, create.femaleEnergyPrefab, create.femaleStrengthPrefab,
			create.maleETSPrefab, create.malePsiPrefab, create.maleEnergyPrefab, create.maleStrengthPrefab,
			Chooser<BBAvatarColorChooser>("ColorChooser"), Chooser<BBAvatarColorChooserSecondary>("ColorChooserSecondary"), namer,
			BlockPrefab("showPanel").AddComponent<BBShowPanelBlock>().gameObject, BlockPrefab("DefaultAvatar").AddComponent<BBShowAvatarBlock>().gameObject);
	}

	static GameObject BlockPrefab(string name) {
		GameObject go = EngineHost.Prefab(name);
		// Every block made here can be moved by BBContentBlockMover.
		go.AddComponent<BBContentBlockMover>();
		return go;
	}

	static UIAtlas Atlas(string name) {
		UIAtlas atlas = EngineHost.Prefab(name).AddComponent<UIAtlas>();
		// Each atlas gets its own new material.
		atlas.spriteMaterial = new Material();
		return atlas;
	}

	static GameObject EnergyBall(GameObject parent, string name) {
		BBEnergyBall ball = Child(parent, name).AddComponent<BBEnergyBall>();
		// Spins at 90 and pulses its scale by 0.2; it starts inactive.
		ball.rotationSpeed = 90f;
		ball.scaleMag = 0.2f;
		ball.gameObject.SetActive(false);
		return ball.gameObject;
	}

	// An avatar prefab: its name, the head and the tinted suit, a mask for the fifth look, and the look it wears.
	static GameObject Hero(string name, string text, UIAtlas atlas) {
		GameObject hero = EngineHost.Prefab(name);
		Child(hero, "Label").AddComponent<UILabel>().text = text;
		UISprite head = Child(hero, "Head").AddComponent<UISprite>();
		head.atlas = atlas;
		head.gameObject.AddComponent<BBAvatarHeadSprite>().mySprite = head;
		UISprite suit = Child(hero, "Suit").AddComponent<UISprite>();
		suit.atlas = atlas;
		suit.gameObject.AddComponent<BBSetShaderColors>().updateOnStart = true;
		// The mask shows only with AvatarLook5.
		Child(hero, "Mask").AddComponent<UISprite>().gameObject.AddComponent<BBShowItem>().gameID = "AvatarLook5";
		for (int i = 1; i <= 5; i++) {
			BBAvatarItem look = Child(hero, "Look" + i).AddComponent<BBAvatarItem>();
			look.itemID = "AvatarLook" + i;
			// Each look's model is a child labelled "Look 1" to "Look 5", so its text is visible
			// to Display.
			look.itemModel = Child(look.gameObject, "Label");
			look.itemModel.AddComponent<UILabel>().text = "Look " + i;
		}
		return hero;
	}

	// A button that cycles through items; asleep until the panel first moves in.
	static void Picker(GameObject panel, string name, params string[] itemIDs) {
		// The button's label text is the picker's name.
		GameObject picker = Label(panel, name, name);
		picker.AddComponent<BBItemPicker>().itemIDs = itemIDs;
		picker.SetActive(false);
	}

	// Nine tappable swatches in a 3x3 grid and the pulsing selection frame that starts on the first.
	static GameObject Chooser<T>(string name) where T : BBBelreLinPrefab {
		GameObject go = BlockPrefab(name);
		T chooser = go.AddComponent<T>();
		GameObject holder = Child(go, "Holder");
		// Type.GetField returns null for a missing public field, and SetValue would then throw, so
		// T must declare holder.
		typeof(T).GetField("holder").SetValue(chooser, holder);
		for (int i = 1; i <= 9; i++) {
			GameObject swatch = Child(holder, "Swatch " + i);
			// An integer index into a 3x3 grid 200 units apart: swatch 1 sits at (-200, 200),
			// swatch 5 at (0, 0), and swatch 9, with (9-1)%3 = 2 and (9-1)/3 = 2, at (200, -200).
			swatch.transform.localPosition = new Vector3((i - 1) % 3 * 200f - 200f, 200f - (i - 1) / 3 * 200f, 0f);
			swatch.AddComponent<MeshRenderer>().material = new Material();
			swatch.AddComponent<BoxCollider>();
			typeof(T).GetField("quad" + i).SetValue(chooser, swatch.AddComponent<FaceQuad>());
			BBFaceQuadAction action = swatch.AddComponent<BBFaceQuadAction>();
			// Only one of these two casts succeeds for a given T. For the other chooser type that
			// field stays null, and for any other T both do.
			action.chooser = chooser as BBAvatarColorChooser;
			action.chooserSecondary = chooser as BBAvatarColorChooserSecondary;
		}
		GameObject selection = Child(holder, "Selection");
		// Placed one unit in front of the swatches, at the grid's centre.
		selection.transform.localPosition = new Vector3(0f, 0f, -1f);
		// The holder's first child, which is swatch 1 when the swatches are its first children.
		selection.AddComponent<BBColorPickerSelection>().startSelected = holder.transform.GetChild(0).gameObject;
		BBPulsate pulse = selection.AddComponent<BBPulsate>();
		pulse.relativeScale = true;
		// Flat tangents, easing the scale from 1 up to 1.2 at the half and back to 1.
		pulse.scaleMagnitude = new AnimationCurve(new Keyframe(0f, 1f, 0f, 0f), new Keyframe(0.5f, 1.2f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
		return go;
	}
}
