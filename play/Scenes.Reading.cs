using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The page that reads a section: BBMasterLayout with the scroll area (tapped to go on), the block
// layers and the staging node, and the content prefabs that BBMasterPrefabHandler hands out by name.
public static partial class Scenes {

	static void AddReading(GameObject control, List<GameObject> preCloud) {
		control.AddComponent<IdleWorkQueue>();
		GameObject page = Child(control, "Layout");
		BBMasterLayout layout = page.AddComponent<BBMasterLayout>();
		preCloud.Add(page);
		layout.blockLayout = Child(page, "Blocks").AddComponent<BBContentBlockLayout>();
		GameObject scroll = Child(page, "Page");
		scroll.AddComponent<BoxCollider>();
		layout.scrollControl = scroll.AddComponent<BBScrollControl>();
		layout.scrollControl.dragTarget = layout.blockLayout.transform;
		layout.scrollControl.bottomEdgeControl = layout.blockLayout;
		layout.absoluteForegroundNode = Child(page, "Front").AddComponent<BBSimpleLayout>();
		layout.absoluteBackgroundNode = Child(page, "Back").AddComponent<BBSimpleLayout>();
		layout.stagingNode = Child(page, "Staging");
		BBMoveEveryIndicator more = Child(page, "MoreIndicator").AddComponent<BBMoveEveryIndicator>();
		more.target = Child(more.gameObject, "Arrow");
		more.target.AddComponent<TextMesh>().text = "(more: tap the page)";
		layout.contentNodePrefab = EngineHost.Prefab("ContentNode");
		layout.contentNodePrefab.AddComponent<BBContentArea>();
		layout.contentNodePrefab.AddComponent<BBDelayedDestroyer>();
		layout.prefabHandler = page.AddComponent<BBMasterPrefabHandler>();
		layout.prefabHandler.defaultPrefabParent = layout.stagingNode;
		layout.prefabHandler.prefabs = new[] { Block<BBTextBlock>("DefaultText").gameObject, Link<BBTurntoBlock>("DefaultTurnto"), Link<BBOptionBlock>("DefaultOption"), Link<BBMeleeOptionBlock>("DefaultMelee"),
			Image<BBInlineImage>("DefaultImage").gameObject, AvatarImage(), Bonus("defaultBonus", "value_plus_"), Bonus("defaultPenalty", "value_minus_"),
			Speech("SpeechPlayer", true), Speech("SpeechOther", false), BigFirst(), Block<BBMeanwhile>("MeanwhileText").gameObject,
			Block<BBSplatBlock>("SplatText").gameObject, BlockPrefab("BonusText").AddComponent<BBBonusBlock>().gameObject,
			BlockPrefab("ClearSpace").AddComponent<BBClearSpace>().gameObject, BlockPrefab("DefaultPrompt").AddComponent<BBShowPromptBlock>().gameObject,
			BackLayer(), Background(), Abstract(), Cloud() };
		ContinuePanel(control);
	}

	// More content prefabs for BBMasterPrefabHandler to hand out by name.
	static void AddPrefabs(GameObject control, params GameObject[] prefabs) {
		BBMasterPrefabHandler handler = control.GetComponentsInChildren<BBMasterPrefabHandler>(true)[0];
		handler.prefabs = new List<GameObject>(handler.prefabs).Concat(prefabs).ToArray();
	}

	// The "continue" nag: a notification chunk starts the timer, and with no tap before the countdown ends the
	// panel shows the variant that config "continuepanel" names, its text from the book's config.
	static void ContinuePanel(GameObject control) {
		GameObject panel = Child(control, "ContinuePanel");
		Mover(panel, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		BBPanelMover mover = panel.GetComponent<BBPanelMover>();
		mover.handleBlackout = false;
		BBContinuePanel variants = panel.AddComponent<BBContinuePanel>();
		variants.mobilePanel = Localized(panel, "continue mobile");
		variants.desktopPanel = Localized(panel, "continue desktop");
		variants.firetvPanel = Localized(panel, "continue firetv");
		panel.AddComponent<BBInputTimer>().thePanel = mover;
	}

	static GameObject Localized(GameObject parent, string key) {
		GameObject go = Child(parent, key);
		BBTextMeshLocalizer label = go.AddComponent<BBTextMeshLocalizer>();
		label.myMesh = Text<BBTextMesh>(go);
		label.key = key;
		return go;
	}

	static T Block<T>(string name) where T : BBTextBlock {
		GameObject go = BlockPrefab(name);
		T block = go.AddComponent<T>();
		block.label = Words(go);
		block.sprite = Child(go, "Border").AddComponent<UISprite>();
		block.quad = Quad(go, "Quad").gameObject;
		return block;
	}

	static BBTextMeshWordWrap Words(GameObject block) {
		GameObject text = Child(block, "Text");
		text.AddComponent<MeshRenderer>();
		text.AddComponent<TextMesh>();
		return text.AddComponent<BBTextMeshWordWrap>();
	}

	// A drop cap sprite beside the rest of the text.
	static GameObject BigFirst() {
		GameObject go = BlockPrefab("BigFirstText");
		BBTextBlockBigFirst block = go.AddComponent<BBTextBlockBigFirst>();
		block.label = Words(go);
		block.bigFirst = Child(go, "Initial").AddComponent<UISprite>();
		block.sprite = Child(go, "Border").AddComponent<UISprite>();
		block.quad = Quad(go, "Quad").gameObject;
		return go;
	}

	// A speech bubble by a head: the player's on the right, another's on the left.
	static GameObject Speech(string name, bool isPlayer) {
		GameObject go = BlockPrefab(name);
		BBSpeechBlock speech = go.AddComponent<BBSpeechBlock>();
		speech.isPlayer = isPlayer;
		speech.label = Words(go);
		speech.label.wrapWidth = 600f;
		speech.bubbleSprite = Child(go, "Bubble").AddComponent<UISprite>();
		speech.headSprite = Child(go, "Head").AddComponent<UISprite>();
		speech.extraThinkyBit = Child(go, "ThinkyBit");
		speech.extraThinkyBit.SetActive(false);
		speech.backgroundImage = Child(go, "Backing");
		speech.outlineSprite = Child(go, "Outline").AddComponent<UISprite>();
		speech.quad = Quad(go, "Quad");
		return go;
	}

	static T Image<T>(string name) where T : BBInlineImage {
		GameObject go = BlockPrefab(name);
		T image = go.AddComponent<T>();
		image.widget = Child(go, "Image").AddComponent<UITexture>();
		image.widgetOutline = Child(go, "Outline").AddComponent<UISprite>();
		return image;
	}

	// The hero's portrait: head and body of the atlas for the hero's power and gender.
	static GameObject AvatarImage() {
		BBAvatarImage image = Image<BBAvatarImage>("AvatarImage");
		GameObject holder = Child(image.gameObject, "Holder");
		image.body = Child(holder, "Body").AddComponent<UISprite>();
		image.head = Child(holder, "Head").AddComponent<UISprite>();
		image.sizerThing = Child(image.gameObject, "Sizer");
		foreach (string gender in new[] { "Female", "Male" }) {
			foreach (string power in new[] { "ETS", "PSI", "EB", "SS" }) {
				typeof(BBAvatarImage).GetField(gender.ToLower() + power + "Atlas").SetValue(image, Atlas("HeroGen" + power + gender));
			}
		}
		return image.gameObject;
	}

	// A +N or -N badge: the sign and digit sprites over a backdrop, and the effect played where it lands.
	static GameObject Bonus(string name, string spritePrefix) {
		GameObject go = BlockPrefab(name);
		BBInlineBonus bonus = go.AddComponent<BBInlineBonus>();
		bonus.spritePrefix = spritePrefix;
		bonus.backdropHolder = Child(go, "Backdrop");
		bonus.backdrop = Child(bonus.backdropHolder, "Badge").AddComponent<UISprite>();
		bonus.widgetHolder = Child(go, "Value");
		bonus.bonusSign = Child(bonus.widgetHolder, "Sign").AddComponent<UISprite>();
		bonus.bonusSign.spriteName = spritePrefix + "sign";
		bonus.bonusValue = Child(bonus.widgetHolder, "Digit").AddComponent<UISprite>();
		bonus.particleParent = Child(go, "Effect").transform;
		go.AddComponent<BBEffectPlayer>().effectCenter = bonus.particleParent;
		return go;
	}

	static GameObject BackLayer() {
		GameObject go = BlockPrefab("BackLayer");
		BBBackLayerImage back = go.AddComponent<BBBackLayerImage>();
		back.sprite = Child(go, "Panel").AddComponent<UISprite>();
		back.quad = Quad(go, "Quad").gameObject;
		return go;
	}

	static GameObject Background() {
		GameObject go = BlockPrefab("BackgroundImage");
		go.AddComponent<BBBackgroundImage>().widget = Child(go, "Image").AddComponent<UITexture>();
		return go;
	}

	// A random texture from the set, tinted with the mood.
	static GameObject Abstract() {
		GameObject go = BlockPrefab("AbstractImage");
		BBAbstractImage image = go.AddComponent<BBAbstractImage>();
		image.widgetOutline = Child(go, "Outline").AddComponent<UISprite>();
		image.quadObject = Quad(go, "Quad");
		image.textureNames = new[] { "swirl", "ripples", "sparks" };
		return go;
	}

	// A cloud on the back layer; it fades in (a slide would move it while it drifts).
	static GameObject Cloud() {
		GameObject go = BlockPrefab("Cloud");
		go.AddComponent<BBPrefabHolder>();
		go.GetComponent<BBContentBlockMover>().moveInTransitionType = BBTransitionType.fadeIn;
		go.AddComponent<BBBlockDrifter>();
		Child(go, "Cloud").AddComponent<UISprite>().spriteName = "cloud";
		return go;
	}

	// A choice: a text block that takes a tap.
	static GameObject Link<T>(string name) where T : BBTurntoBlock {
		T link = Block<T>(name);
		link.gameObject.AddComponent<BoxCollider>();
		link.gamepadSprite = Child(link.gameObject, "Selected");
		link.gamepadSprite.AddComponent<TextMesh>().text = "(A)";
		return link.gameObject;
	}
}
