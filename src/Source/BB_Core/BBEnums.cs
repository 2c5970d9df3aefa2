// Where a block is laid out; scrollFront must be 0 (the default of uninitialised layers).
public enum BBMMPrefabLayer {
	scrollFront = 0,
	scrollBack,
	absolutePositionBack,
	absolutePositionFront
}

public enum BBMMPrefabPosition {
	none = 0,
	fullWidth,
	leftHalf,
	leftThird,
	leftTwoThirds,
	rightHalf,
	rightThird,
	rightTwoThirds,
	centerHalf,
	centerThird,
	centerTwoThirds,
	random,
	oversize
}

// Which "column width <category> <orientation>" config a block uses.
public enum BBMMPrefabColumnCategory {
	full,
	image,
	inner,
	text
}

public enum BBTransitionType {
	fromBottom = 0,
	fromTop,
	fromLeft,
	fromRight,
	pop,
	fadeIn
}

public enum BBTransitionStyle {
	standard = 0
}

public enum BBTextAlignment {
	LEFT = 0,
	RIGHT,
	CENTER,
	JUSTIFY
}

public enum BBWaitMode {
	NONE = 0,
	TAP,
	ACTION,
	TIME
}

public enum BBImageScaleMode {
	FITSCREEN = 0,
	FILLSCREEN
}

public enum BBLinkType {
	ARROW = 0,
	BLOCK
}

public enum GoBackType {
	DEFAULT = 0,
	RESTART_SECTION,
	GO_BACK_SECTION,
	SKIP_TO_END
}

// Turn state of the punch/timing-ring minigame.
public enum BBCombatantMode {
	NONE = 0,
	NOT_MY_TURN,
	WAITING_FOR_FIRST_TAP,
	DOWNSWING,
	UPSWING,
	COMPLETE
}

public enum GridDirection {
}
