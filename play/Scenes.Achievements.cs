/*
 * Wires the achievement and gallery objects into the control object: components go onto the
 * prefabs and children that EngineHost and Child return, and references between them are set by
 * hand. The Steam prefabulator is queued in preCloud, and the badge and ShowAchievement blocks go
 * through AddPrefabs. The two card panels come from CardPanel; the parent of its Cards spacer then
 * takes the panel script and reads back the CardScroll that CardPanel put there.
 */
using System.Collections.Generic;
using UnityEngine;

// Achievements: the Steam prefabulator (the Steam prefab with `-config steamworksIsAvailable=1`, else the no-Steam
// one; `-steamClient` says a Steam client is running), the achievement badge block, the achievements and gallery
// panels opened from the settings panel with their card prefabs, the zoom viewer (its backing closes it), and the
// achievement toast (it goes after 5 s).
public static partial class Scenes {

	static void AddAchievements(GameObject control, List<GameObject> preCloud) {
		// True only when stringWithFlag returns exactly "YES"; any other value leaves it false.
		Steamworks.SteamAPI.clientRunning = BuildTimeConfig.stringWithFlag("-steamClient") == "YES";
		SteamPrefabulator steam = Child(control, "SteamPrefabulator").AddComponent<SteamPrefabulator>();
		steam.steamPrefab = EngineHost.Prefab("Steam");
		// The Steam prefab gets both a controller and a SteamManager, while the no-Steam prefab
		// gets only the controller.
		steam.steamPrefab.AddComponent<BBSteamController>();
		steam.steamPrefab.AddComponent<SteamManager>();
		steam.nosteamPrefab = EngineHost.Prefab("NoSteam");
		steam.nosteamPrefab.AddComponent<BBSteamController>();
		preCloud.Add(steam.gameObject);

		GameObject badge = BlockPrefab("defaultAchievement");
		BBInlineAchievement inline = badge.AddComponent<BBInlineAchievement>();
		inline.widget = Child(badge, "Image").AddComponent<UITexture>();
		inline.widgetOutline = Child(badge, "Outline").AddComponent<UISprite>();
		inline.achievementIcon = Child(badge, "Icon").AddComponent<UISprite>();
		AddPrefabs(control, badge, EngineHost.Prefab("ShowAchievement").AddComponent<BBShowAchievement>().gameObject);

		GameObject card = Card("AchievementCard");
		BBAchievementCard achievement = card.AddComponent<BBAchievementCard>();
		achievement.card = card.GetComponent<UISprite>();
		achievement.number = Text<BBTextMesh>(card);
		achievement.description = Text<BBTextMesh>(card);
		achievement.achievementIcon = Child(card, "Icon").AddComponent<UISprite>();
		// Index 0 needs a BBAchievementController already under control, inactive ones included,
		// so this must run after one is created. An empty array would throw here.
		control.GetComponentsInChildren<BBAchievementController>(true)[0].achieveCardPrefab = card;
		ObjectSpacer cards = CardPanel(control, "Achievements");
		// The spacer's parent is the AchievementsPanel object that CardPanel made, which also
		// carries the CardScroll read on the next lines.
		AchievementPanel panel = cards.transform.parent.gameObject.AddComponent<AchievementPanel>();
		panel.achieveHolder = cards;
		panel.achieveScroller = cards.transform.parent.GetComponent<CardScroll>();

		// Made by Card, so the gallery picture sends the same click message as an achievement card
		// and already has the UISprite read below.
		BBGalleryCard picture = Card("Gallery picture").AddComponent<BBGalleryCard>();
		picture.card = picture.GetComponent<UISprite>();
		picture.card.atlas = EngineHost.Prefab("Gallery Atlas").AddComponent<UIAtlas>();
		picture.launchImage = true;
		cards = CardPanel(control, "Gallery");
		GalleryPanel gallery = cards.transform.parent.gameObject.AddComponent<GalleryPanel>();
		gallery.galleryHolder = cards;
		gallery.galleryScroller = cards.transform.parent.GetComponent<CardScroll>();
		gallery.altItemType = "gallery";
		gallery.altCard = picture.gameObject;

		GameObject zoom = Child(control, "ZoomImagePanel");
		// A pop transition, parked 10000 units to the left while it is closed.
		Mover(zoom, BBTransitionType.pop, new Vector3(-10000f, 0f, 0f));
		ZoomImagePanel viewer = zoom.AddComponent<ZoomImagePanel>();
		viewer.backing = Label(zoom, "Backing", "Close the picture");
		// A tap on the backing sends closeImage to the zoom panel's scripts.
		UIButtonMessage close = viewer.backing.AddComponent<UIButtonMessage>();
		close.target = zoom;
		close.functionName = "closeImage";
		viewer.frame = Child(zoom, "Frame");
		viewer.theImage = Child(viewer.frame, "Image").AddComponent<UITexture>();
		// Scales the frame from the image it holds.
		viewer.frame.AddComponent<BBMapScale>().scaleSource = viewer.theImage.gameObject;

		BBAchievementPopupController toast = Child(control, "AchievementToast").AddComponent<BBAchievementPopupController>();
		GameObject pop = Child(toast.gameObject, "Popup");
		toast.thePanel = pop.AddComponent<BBPanelMover>();
		toast.thePanel.transitionType = BBTransitionType.fromTop;
		// Parked 2000 units above the screen and brought in from the top. The toast leaves the
		// blackout alone.
		toast.thePanel.parkingSpot = new Vector3(0f, 2000f, 0f);
		toast.thePanel.handleBlackout = false;
		pop.AddComponent<BBAchievementShower>();
		toast.theSprite = Child(pop, "Icon").AddComponent<UISprite>();
		toast.theText = Text<BBTextMeshWordWrap>(pop);
		toast.theText.wrapWidth = 400f;
	}

	// A tappable card; a tap reaches its script through the scroll proxy.
	static GameObject Card(string name) {
		GameObject card = EngineHost.Prefab(name);
		// The enabled collider is what makes Display list each card as a numbered tappable.
		card.AddComponent<BoxCollider>();
		card.AddComponent<UISprite>();
		card.AddComponent<TradingCardScrollProxy>().clickMessage = "achievementCardWasClicked";
		return card;
	}

	// A panel of cards in a scroller, opened by a button on the settings panel and closed by its own.
	static ObjectSpacer CardPanel(GameObject control, string name) {
		GameObject panel = Child(control, name + "Panel");
		Mover(panel, BBTransitionType.fromRight, new Vector3(2000f, 0f, 0f));
		// The open button is labelled with the bare panel name, for example "Achievements" or
		// "Gallery".
		Label(settingsButtons, name, name).AddComponent<BBActionOpenPanelWithDelay>().targetObject = panel;
		// Close targets the panel's own BBPanelMover, so it moves out the same panel that the open
		// button moves in.
		Label(panel, "Close", "Close").AddComponent<BBActionClosePanelWithDelay>().targetPanel = panel.GetComponent<BBPanelMover>();
		ObjectSpacer cards = Child(panel, "Cards").AddComponent<ObjectSpacer>();
		// One row, with 220 units between cards and no vertical gap.
		cards.horizontalSpace = 220f;
		cards.verticalSpace = 0f;
		// The scroller lives on the panel and moves the Cards child; callers find it again through
		// cards.transform.parent.
		panel.AddComponent<CardScroll>().scrollTarget = cards.gameObject;
		return cards;
	}
}
