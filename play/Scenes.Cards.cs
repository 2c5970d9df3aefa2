/*
 * Fills in the trading card controller that already sits under the control object: its camera,
 * atlas, holder, fly-to-menu animator and card prefab. It then builds the packet and detail
 * blocks, the luck panel with three message buttons and the two-row album. Several parts start
 * inactive (the holder, the hit effect, the peep, the gamepad mark), so Display leaves them out
 * until the game turns them on. The album's CardScroll, its two rows and its floor all point at
 * each other, and the album switches on the card camera that starts disabled here.
 */
using System.Collections.Generic;
using UnityEngine;

// Trading cards: the shown-card holder (a tap puts the card away and it flies to the menu), the card prefab, the
// packet block and the card detail block, the luck panel (the book's showPanel chunk opens it) and the album
// panel with two rows of cards, opened from the settings panel.
public static partial class Scenes {

	static void AddCards(GameObject control) {
		// Index 0 needs a BBTradingCardController under control, inactive ones included, with
		// tradingCardRoot already set; the holder on the next lines is that root.
		BBTradingCardController cards = control.GetComponentsInChildren<BBTradingCardController>(true)[0];
		cards.tradingCardCamera = Child(control, "CardCamera").AddComponent<Camera>();
		cards.tradingCardCamera.enabled = false;
		// Both atlas slots share one atlas.
		cards.tradingCardAtlas1 = cards.tradingCardAtlas2 = EngineHost.Prefab("Card Atlas").AddComponent<UIAtlas>();
		cards.tradingCardRootEffectPrefab = EngineHost.Prefab("CardGlow");
		GameObject holder = cards.tradingCardRoot;
		// The collider and text make the holder a tappable labelled "Keep the card". A tap sends
		// holderDidPress to the controller.
		holder.AddComponent<BoxCollider>();
		holder.AddComponent<TextMesh>().text = "Keep the card";
		UIButtonMessage keep = holder.AddComponent<UIButtonMessage>();
		keep.target = cards.gameObject;
		keep.functionName = "holderDidPress";
		holder.AddComponent<PanelGamepadButtonRegister>();
		holder.AddComponent<GamepadControlledButton>();
		// Starts hidden; until the game shows a card, it isn't on the screen or in the numbers.
		holder.SetActive(false);

		GameObject fly = Child(control, "CardToMenu");
		// The point the card flies to, 450 right and 300 up from the control object's origin.
		fly.transform.localPosition = new Vector3(450f, 300f, 0f);
		GainCardAnimator animator = fly.AddComponent<GainCardAnimator>();
		animator.time = 0.5f;
		// Tangents of -1 on a line from 1 down to 0 make it straight, and the scale curve runs
		// just as straight from 1 to 0.2. Halfway through the 0.5 s flight, x and y are at 0.5 and
		// the scale at 0.6.
		animator.xCurve = animator.yCurve = new AnimationCurve(new Keyframe(0, 1, -1, -1), new Keyframe(1, 0, -1, -1));
		animator.scaleCurve = new AnimationCurve(new Keyframe(0, 1, -0.8f, -0.8f), new Keyframe(1, 0.2f, -0.8f, -0.8f));
		animator.animatedCard = Child(fly, "Card");
		animator.hitEffect = Child(fly, "Hit").AddComponent<ParticleSystem>();
		animator.hitEffect.gameObject.SetActive(false);
		fly.AddComponent<ClueAnimatorNotifier>();
		cards.cardAnimator = animator;

		GameObject card = EngineHost.Prefab("TradingCard");
		card.AddComponent<BoxCollider>();
		BBTradingCard face = card.AddComponent<BBTradingCard>();
		face.card = card.AddComponent<UISprite>();
		face.cardname = Text<BBTextMesh>(card);
		face.number = Text<BBTextMesh>(card);
		face.backNumber = Text<BBTextMesh>(card);
		card.AddComponent<TradingCardScrollProxy>();
		card.AddComponent<GamepadSelectionDirection>();
		GamepadControlledButton pad = card.AddComponent<GamepadControlledButton>();
		pad.gamepadSprite = Child(card, "Selected");
		// The gamepad mark's "(A)" text is hidden until it is switched on.
		pad.gamepadSprite.AddComponent<TextMesh>().text = "(A)";
		pad.gamepadSprite.SetActive(false);
		cards.tradingCardPrefab = card;

		GameObject packet = BlockPrefab("DefaultTradingCardBlock");
		BBInlineTradingCard inline = packet.AddComponent<BBInlineTradingCard>();
		// The collider makes the packet a tappable whose label is "A sealed packet: open it". The
		// hidden peep text is left out because inactive children are skipped.
		packet.AddComponent<BoxCollider>();
		packet.AddComponent<BBGetTradingCardAction>();
		inline.backdropHolder = Child(packet, "Backdrop");
		inline.backdrop = Child(inline.backdropHolder, "Sprite").AddComponent<UISprite>();
		// The backdrop sprite is scaled to 400 by 300.
		inline.backdrop.transform.localScale = new Vector3(400f, 300f, 1f);
		inline.widgetHolder = Child(packet, "Packet");
		Child(inline.widgetHolder, "Label").AddComponent<TextMesh>().text = "A sealed packet: open it";
		GameObject peep = Child(packet, "Peep");
		peep.AddComponent<TextMesh>().text = "A crow peeps at the packet.";
		peep.SetActive(false);
		inline.peeps = new[] { peep };
		AddPrefabs(control, packet, BlockPrefab("TradingCardDetail").AddComponent<BBTradingCardDetail>().gameObject);

		GameObject luck = Child(control, "TradingCardLuckPanel");
		// A pop transition, parked 10000 units to the left while closed.
		Mover(luck, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		BBTradingCardLuckPanel spend = luck.AddComponent<BBTradingCardLuckPanel>();
		spend.spendLabel = Text<BBTextMesh>(luck);
		spend.rarityLabel = Text<BBTextMesh>(luck);
		// Each button sends its message to the luck panel and hands back its label through the out
		// parameter.
		spend.button1 = Button(luck, "SpendOne", "spendOneDidPress", out spend.oneLabel);
		spend.oneQuad = spend.button1.AddComponent<BBGradientQuad>();
		spend.button2 = Button(luck, "SpendTen", "spendTenDidPress", out spend.tenLabel);
		spend.tenQuad = spend.button2.AddComponent<BBGradientQuad>();
		spend.button3 = Button(luck, "Unwrap", "unwrapDidPress", out spend.unwrapLabel);

		GameObject album = Child(control, "TradingCardPanel");
		Mover(album, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		GameObject open = Label(settingsButtons, "Cards", "Trading cards");
		open.AddComponent<BBActionOpenPanelWithDelay>().targetObject = album;
		open.AddComponent<BBPlayTradingCardMenuTapSound>();
		Label(album, "Close", "Close").AddComponent<BBActionClosePanelWithDelay>().targetPanel = album.GetComponent<BBPanelMover>();
		TradingCardPanel panel = album.AddComponent<TradingCardPanel>();
		panel.cardScroller = album.AddComponent<CardScroll>();
		// Two rows, 150 above and 150 below the album's centre, both driven by the one scroller.
		panel.cardHolder = Row(album, "Top", 150f);
		panel.cardHolder2 = Row(album, "Bottom", -150f);
		panel.cardScroller.scrollTarget = panel.cardHolder.gameObject;
		panel.cardScroller.scrollTarget2 = panel.cardHolder2.gameObject;
		// Switches on the card camera, which was disabled above, while the album is open.
		album.AddComponent<PanelCameraActivator>().theCamera = cards.tradingCardCamera;
		GameObject floor = Child(album, "Floor");
		// With its collider but no text, the floor becomes a tappable named "Floor" on screen.
		// Drags on it are passed to the album's scroller.
		floor.AddComponent<BoxCollider>();
		floor.AddComponent<CardScrollDragProxy>().parentScroll = panel.cardScroller;
	}

	static GameObject Button(GameObject panel, string name, string message, out BBTextMesh label) {
		GameObject button = Child(panel, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<GamepadControlledButton>();
		UIButtonMessage send = button.AddComponent<UIButtonMessage>();
		// The message goes to the scripts on the panel that owns the button.
		send.target = panel;
		send.functionName = message;
		label = Text<BBTextMesh>(button);
		return button;
	}

	// A row of cards that scrolls sideways, under a parent that sets its height.
	static ObjectSpacer Row(GameObject panel, string name, float y) {
		GameObject row = Child(panel, name);
		row.transform.localPosition = new Vector3(0f, y, 0f);
		ObjectSpacer cards = Child(row, "Cards").AddComponent<ObjectSpacer>();
		cards.horizontalSpace = 220f;
		cards.verticalSpace = 0f;
		// Both rows are spaced like the card panels, 220 units apart in one line.
		cards.gameObject.AddComponent<ScrollDeactivator>();
		return cards;
	}
}
