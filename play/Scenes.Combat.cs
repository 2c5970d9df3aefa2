/*
 * Builds the combat pieces under the control object and the combat blocks. The image controller
 * takes three named textures and a default hit, and BBShaker goes onto the BBMasterLayout already
 * under control. The narrative, the two health displays, the three-layer image block and the punch
 * minigame are registered together through AddPrefabs. Donut builds the minigame from small
 * helpers: Fighter gives each side a ring swing, its rings and a face to punch, and Name and Bar
 * attach labels and health bars to those fighters.
 */
using System.Collections.Generic;
using UnityEngine;

// Combat: the narrative combat and health prefabs (they inject the rounds' chunks), the combat image block with its
// three layers and the image controller, the shaker on the page, and the punch minigame that a "combat" chunk starts.
public static partial class Scenes {

	static void AddCombat(GameObject control) {
		BBCombatImageController images = Child(control, "CombatImages").AddComponent<BBCombatImageController>();
		// Each texture is 1 by 1 and carries its art name; the array order is background, graphic,
		// text.
		images.combatHitImages = new Texture[] { Art("punch_background"), Art("punch_graphic"), Art("punch_text") };
		images.defaultHit = Art("hit");
		// Index 0 needs a BBMasterLayout under control, inactive ones included; otherwise this
		// throws.
		control.GetComponentsInChildren<BBMasterLayout>(true)[0].gameObject.AddComponent<BBShaker>();

		GameObject narrative = EngineHost.Prefab("narrativeCombat");
		narrative.AddComponent<BBNarrativeCombatControl>();
		GameObject player = EngineHost.Prefab("PlayerHealth");
		player.AddComponent<BBPlayerHealthDisplay>();
		GameObject enemy = EngineHost.Prefab("EnemyHealth");
		// The enemy bar is the same display, switched to the enemy's health.
		enemy.AddComponent<BBPlayerHealthDisplay>().showEnemyHealth = true;

		GameObject image = BlockPrefab("DefaultCombatImage");
		BBInlineImage inline = image.AddComponent<BBInlineImage>();
		inline.widget = Child(image, "Image").AddComponent<UITexture>();
		inline.widgetOutline = Child(image, "Outline").AddComponent<UISprite>();
		// Each layer has its own renderer and material, named Background, Midground and
		// Foreground.
		image.AddComponent<CombatImageBackground>().imageTarget = Layer(image, "Background");
		image.AddComponent<CombatImageMidground>().imageTarget = Layer(image, "Midground");
		image.AddComponent<CombatImageForeground>().imageTarget = Layer(image, "Foreground");

		AddPrefabs(control, narrative, player, enemy, image, Donut());
	}

	static Texture Art(string name) {
		return new Texture2D(1, 1) { name = name };
	}

	static Renderer Layer(GameObject parent, string name) {
		MeshRenderer layer = Child(parent, name).AddComponent<MeshRenderer>();
		layer.material = new Material();
		return layer;
	}

	// The punch minigame: a tap on it takes the next step of the turn; the punch buttons pick the blow.
	static GameObject Donut() {
		GameObject root = EngineHost.Prefab("DefaultAction");
		// The root's collider makes the whole minigame one tappable. The texts of "Tap to go on"
		// and the other words are joined into its label, while the punch buttons, which have
		// colliders of their own, get separate numbers.
		root.AddComponent<BoxCollider>();
		BBCombatDonutController donut = root.AddComponent<BBCombatDonutController>();
		// The enemy swings faster (90 down, 180 up, against 10 and 62) and stops on its own, while
		// the player's swings have to be stopped.
		donut.player = Fighter(root, "Player", 10f, 62f, false);
		donut.enemy = Fighter(root, "Enemy", 90f, 180f, true);
		// In order: player name, enemy name, player health, enemy health.
		donut.statObjects = new[] { Name(root, donut.player), Name(root, donut.enemy), Bar(root, donut.player), Bar(root, donut.enemy) };

		BBCombatStatusController status = Child(root, "Status").AddComponent<BBCombatStatusController>();
		status.statusParent = status.gameObject;
		status.player = donut.player;
		status.enemy = donut.enemy;
		status.statusMeshPrefab = EngineHost.Prefab("StatusLine");
		status.statusMeshPrefab.AddComponent<MeshRenderer>().material = new Material();
		status.statusMeshPrefab.AddComponent<TextMesh>();
		// The status lines keep the font they are given.
		status.statusMeshPrefab.AddComponent<BBTextMesh>().autoSetFont = false;
		// Each status line drifts for 6 s.
		status.statusMeshPrefab.AddComponent<BBTextDrifter>().driftTime = 6f;
		donut.statusController = status;

		donut.continueButton = Word(root, "Tap to go on");
		donut.attackButton = Word(root, "Tap to swing");
		donut.stopButton = Word(root, "Tap to strike");
		donut.enemyAttackButton = Word(root, "The enemy swings");
		// The minigame moves no other panels.
		donut.panelsToMove = new GameObject[0];
		// Blow power goes from 0.5 for the jab through 1 to 2 for the haymaker.
		donut.punchButtons = new[] { Punch(root, "Jab", 0.5f), Punch(root, "Hook", 1f), Punch(root, "Haymaker", 2f) };
		return root;
	}

	// A swing round the ring: down from the strike point (0), then on round to it again (360).
	static BBCombatant Fighter(GameObject root, string name, float downSpeed, float upSpeed, bool auto) {
		GameObject go = Child(root, name);
		BBCombatant fighter = go.AddComponent<BBCombatant>();
		GameObject marker = Child(go, "Marker");
		// Both swing controls move the same marker.
		fighter.downswingControl = go.AddComponent<BBRingDownswing>();
		fighter.downswingControl.marker = marker;
		fighter.downswingControl.speed = downSpeed;
		fighter.downswingControl.stopAutomatically = auto;
		fighter.upswingControl = go.AddComponent<BBRingUpswing>();
		fighter.upswingControl.marker = marker;
		fighter.upswingControl.forward = false;
		fighter.upswingControl.strikeCenter = 360f;
		// The upswing runs backwards to a strike point at 360 and may go up to 450, 90 past it.
		fighter.upswingControl.maxAngle = 450f;
		fighter.upswingControl.speed = upSpeed;
		// A power factor of 0.
		fighter.upswingControl.powerFactor = 0f;
		fighter.upswingControl.stopAutomatically = auto;
		fighter.luckRing = Ring(go, "LuckRing");
		fighter.strikeRing = Ring(go, "StrikeRing");
		BBFacePuncher face = Child(go, "Face").AddComponent<BBFacePuncher>();
		face.fist1 = Fist(face.gameObject);
		face.fist2 = Fist(face.gameObject);
		face.kapow1 = Kapow(face.gameObject);
		face.kapow2 = Kapow(face.gameObject);
		face.kapow3 = Kapow(face.gameObject);
		fighter.facePuncher = face;
		return fighter;
	}

	static BBRingCenter Ring(GameObject parent, string name) {
		BBRingCenter ring = Child(parent, name).AddComponent<BBRingCenter>();
		ring.myRing = ring.gameObject.AddComponent<UIFilledSprite>();
		return ring;
	}

	static BBPuncher Fist(GameObject face) {
		BBPuncher fist = Child(face, "Fist").AddComponent<BBPuncher>();
		fist.fist = Child(fist.gameObject, "Glove").AddComponent<UISprite>();
		fist.bang = Child(fist.gameObject, "Bang").AddComponent<UISprite>();
		// Each punch takes 0.3 s.
		fist.punchTime = 0.3f;
		return fist;
	}

	static BBFacePunchingKapow Kapow(GameObject face) {
		BBFacePunchingKapow kapow = Child(face, "Kapow").AddComponent<BBFacePunchingKapow>();
		kapow.kapowMesh = Child(kapow.gameObject, "Text").AddComponent<TextMesh>();
		kapow.colors = new[] { Color.white, Color.green };
		return kapow;
	}

	static GameObject Name(GameObject root, BBCombatant fighter) {
		// A component's name is its GameObject's name, so these come out as "PlayerName" and
		// "EnemyName", and as "PlayerHealth" and "EnemyHealth" below.
		BBCombatName name = Child(root, fighter.name + "Name").AddComponent<BBCombatName>();
		name.theCombatant = fighter;
		name.theLabel = name.gameObject.AddComponent<TextMesh>();
		return name.gameObject;
	}

	static GameObject Bar(GameObject root, BBCombatant fighter) {
		BBCombatHealthBar bar = Child(root, fighter.name + "Health").AddComponent<BBCombatHealthBar>();
		bar.theCombatant = fighter;
		bar.theHealthBar = bar.gameObject.AddComponent<UIFilledSprite>();
		return bar.gameObject;
	}

	static GameObject Word(GameObject root, string text) {
		// The text is also the object's name, so Display falls back to the same words.
		GameObject go = Child(root, text);
		go.AddComponent<TextMesh>().text = text;
		return go;
	}

	static BBPunchButton Punch(GameObject root, string text, float power) {
		BBPunchButton button = Word(root, text).AddComponent<BBPunchButton>();
		// The collider gives each punch its own number on the screen.
		button.gameObject.AddComponent<BoxCollider>();
		button.mySprite = button.gameObject.AddComponent<UISprite>();
		button.selectedColor = Color.green;
		button.unSelectedColor = Color.white;
		button.power = power;
		return button;
	}
}
