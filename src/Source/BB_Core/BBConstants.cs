/*
 * Shared compile-time constants: a dice colour enum, storage names for savegames and bookmarks,
 * the string keys read from game data records, item type names, fixed item ids, and keys written
 * into roll tallies. Every string here must match the spelling used in the game data or stored
 * files exactly, so changing a value breaks lookups against existing content and saves instead of
 * renaming anything. Being const, each value is copied into the calling code at compile time, so
 * dependent code must be rebuilt to see a change.
 */
using UnityEngine;

public class BBConstants {

	/// <summary>
	/// Members after the first take consecutive values, so GREEN is 1, BLUE 2, RED 3 and BLACK 4;
	/// inserting or reordering members shifts these numbers for any code that stores or compares
	/// them as integers.
	/// </summary>
	public enum BBDICE_COLOR {
		BBDICE_COLOR_ORANGE = 0,
		BBDICE_COLOR_GREEN,
		BBDICE_COLOR_BLUE,
		BBDICE_COLOR_RED,
		BBDICE_COLOR_BLACK,
	}

	public const string BBSAVEGAMES_PREFIX = "savegames";	// prefix for each savegame

	public const string BBACHIEVEMENTS_ALLITEMS = "allItems";
	public const string BBACHIEVEMENTS_ALLITEMS_WITHCOUNTS = "allItemsWithCounts";

	/// <summary>
	/// File and key names for persisted data; the autosave bookmark key and event stream name
	/// identify stored entries, so altering them leaves entries saved under the old name unfound.
	/// </summary>
	public const string BBFILENAME_BOOKMARKS = "bookmarks";
	public const string BBFILENAME_SAVEGAMES = "savegameNames";
	public const string BB_AUTOSAVE_BOOKMARK_NAME_ENGINE2 = "BBAutosaveBookmarkNameKey";
	public const string BB_AUTOSAVE_STREAM = "GamebookEventStream";

	/// <summary>
	/// BBGAMLKEY_GAMEID and BBGAMLKEY_GAME_ID hold the same string, so reading a record with either
	/// name returns the same entry.
	/// </summary>
	public const string BBGAMLKEY_GAMEID = "gameID";
	public const string BBGAMLKEY_GAME_ID = "gameID";		// alias
	public const string BBGAMLKEY_GAMECENTERID = "gameCenterID";

	public const string BBGAMLKEY_TYPE = "type";
	public const string BBGAMLKEY_VALUE = "value";
	public const string BBGAMLKEY_NAME = "name";

	public const string BBGAMLKEY_BONUS_ID = "bonusID";
	public const string BBGAMLKEY_MIN_STAT_ID = "minStatID";
	public const string BBGAMLKEY_MIN_STAT_VALUE = "minStatValue";

	public const string BBGAMLKEY_STAT_ID = "statID";
	public const string BBGAMLKEY_BONUS_VALUE = "bonusValue";
	public const string BBGAMLKEY_STAT_VALUE = "statValue";
	public const string BBGAMLKEY_DAMAGE_VALUE = "damageValue";
	public const string BBGAMLKEY_ATTACK_VALUE = "attackValue";
	public const string BBGAMLKEY_DEFEND_VALUE = "defendValue";
	public const string BBGAMLKEY_LIFE_VALUE = "lifeValue";

	public const string BBGAMLKEY_FILE = "file";
	public const string BBGAMLKEY_THUMBNAIL = "thumbnail";
	/// <summary>
	/// BBGAMLKEY_REQUIRED_ITEMS and BBGAMLKEY_REQUIRED further down both equal "required", so they
	/// address the same field in a record.
	/// </summary>
	public const string BBGAMLKEY_REQUIRED_ITEMS = "required";
	public const string BBGAMLKEY_TWEET = "tweet";
	public const string BBGAMLKEY_VERSION = "version";
	public const string BBGAMLKEY_ENEMYID = "enemyID";
	public const string BBGAMLKEY_PROXIES = "proxies";
	public const string BBGAMLKEY_COMMENT = "comment";

	/// <summary>
	/// The pre and link values are short keys, so data must use these abbreviated spellings and not
	/// the constant names.
	/// </summary>
	public const string BBGAMLKEY_PRE_LINK_TEXT = "pre";
	public const string BBGAMLKEY_LINK_TEXT = "link";
	public const string BBGAMLKEY_LINK_CONDITIONS = "conditions";
	public const string BBGAMLKEY_DIFFICULTY_LINK = "difficultyCheck";

	public const string BBGAMLKEY_SECTION_ID = "sectionID";
	public const string BBGAMLKEY_ITEM_ID = "itemID";

	/// <summary>
	/// BBGAMLKEY_SECTION has the same value as BBITEM_TYPE_SECTION, so the string "section" serves
	/// both as a field name and as an item type.
	/// </summary>
	public const string BBGAMLKEY_SECTION = "section";
	public const string BBGAMLKEY_PICKUP = "pickup";
	public const string BBGAMLKEY_DROP = "drop";
	public const string BBGAMLKEY_STASH = "stash";
	public const string BBGAMLKEY_MODROLL_LINK = "modRoll";
	public const string BBGAMLKEY_PLUS = "plus";
	public const string BBGAMLKEY_MINUS = "minus";
	public const string BBGAMLKEY_MOD_ID = "modID";
	public const string BBGAMLKEY_MULTIPLIER = "multiplier";

	public const string BBGAMLKEY_UNSTASH = "unstash";
	/// <summary>
	/// The quantity key is the abbreviation "qty", not "quantity".
	/// </summary>
	public const string BBGAMLKEY_QUANTITY = "qty";
	public const string BBGAMLKEY_SLOTS = "slots";

	public const string BBGAMLKEY_DICE_COUNT = "dice";
	public const string BBGAMLKEY_BASE_VALUE = "base";
	public const string BBGAMLKEY_COMBAT_ROUNDS = "rounds";
	public const string BBGAMLKEY_COMBAT_NO_PLAYER = "noPlayer";
	public const string BBGAMLKEY_COMBAT_ATTACK_ID = "attackID";

	public const string BBGAMLKEY_REQUIRED_ID = "requiredID";
	public const string BBGAMLKEY_REQUIRED_QUANTITY = "requiredQty";
	public const string BBGAMLKEY_PURCHASED_ID = "purchasedID";
	public const string BBGAMLKEY_PURCHASED_QUANTITY = "purchasedQty";

	/// <summary>
	/// The trade description key is the generic "description", and the limit key is "maxAllowed"
	/// without any trade prefix.
	/// </summary>
	public const string BBGAMLKEY_TRADE_DESCRIPTION = "description";
	public const string BBGAMLKEY_TRADE_MAX = "maxAllowed";

	public const string BBGAMLKEY_PARABREAK = "parabreak";
	public const string BBGAMLKEY_INDENT = "indent";
	public const string BBGAMLKEY_LINEBREAK = "linebreak";
	public const string BBGAMLKEY_CLEARLINE = "clearline";
	public const string BBGAMLKEY_DISPLAYID = "displayID";

	public const string BBGAMLKEY_FILTER = "filter";

	public const string BBGAMLKEY_CONFIG = "config";
	public const string BBGAMLKEY_CONFIG_KEY = "configKey";
	public const string BBGAMLKEY_CONFIG_VALUE = "configValue";

	/// <summary>
	/// Each link kind has its own key, so "zombat" and "ffcombat" are distinct from the plain
	/// "combat" key further down.
	/// </summary>
	public const string BBGAMLKEY_ZOMBIE_COMBAT_LINK = "zombat";
	public const string BBGAMLKEY_FFCOMBAT_LINK = "ffcombat";
	public const string BBGAMLKEY_ITEM_LINK = "itemLink";
	public const string BBGAMLKEY_RIDDLE_LINK = "riddle";
	public const string BBGAMLKEY_LINK_CLASS = "linkClass";
	public const string BBGAMLKEY_INPUT_LINK = "inputLink";

	public const string BBGAMLKEY_RIDDLE_QUESTION = "riddleQuestion";
	public const string BBGAMLKEY_RIDDLE_ANSWERS = "riddleAnswers";
	public const string BBGAMLKEY_RIDDLE_MAX_GUESSES = "maxGuesses";
	public const string BBGAMLKEY_RIDDLE_HINTS = "Hint Count"; // value is an integer count
	/// <summary>
	/// The hint keys differ from the camelCase keys elsewhere: they start with a capital, and "Hint
	/// Count" and the guess keys contain a space or '#', so data must reproduce them exactly.
	/// </summary>
	public const string BBGAMLKEY_RIDDLE_HINT1 = "Hint";
	public const string BBGAMLKEY_RIDDLE_HINT1_COUNT = "HintGuess#";
	public const string BBGAMLKEY_RIDDLE_HINT2 = "Hint2";
	public const string BBGAMLKEY_RIDDLE_HINT2_COUNT = "Hint2Guess#";

	public const string BBGAMLKEY_IMAGE = "image";
	public const string BBGAMLKEY_FONT = "font";
	public const string BBGAMLKEY_ALIGN = "align";
	public const string BBGAMLKEY_CENTER = "center";
	public const string BBGAMLKEY_JUSTIFY = "justify";
	public const string BBGAMLKEY_LEFT = "left";
	public const string BBGAMLKEY_TEXT = "text";

	public const string BBGAMLKEY_ACHIEVEMENT_ID = "achievementID";

	public const string BBGAMLKEY_FORCEBREAK = "forcePagebreak";
	public const string BBGAMLKEY_PAGEBREAK = "pagebreak";

	public const string BBGAMLKEY_REQUIRED = "required";
	public const string BBGAMLKEY_PROHIBITED = "prohibited";
	public const string BBGAMLKEY_TURNTO = "turnto";

	/// <summary>
	/// BBGAMLKEY_ROLL_LINK shares "roll" with BBITEM_TYPE_ROLL, and BBGAMLKEY_COMBAT_LINK shares
	/// "combat" with BBITEM_TYPE_COMBAT, so these strings name both a link field and an item type.
	/// </summary>
	public const string BBGAMLKEY_ROLL_LINK = "roll";
	public const string BBGAMLKEY_STATROLL_LINK = "statRoll";
	public const string BBGAMLKEY_SKILL_LINK = "skill";
	public const string BBGAMLKEY_LUCK_LINK = "luck";
	public const string BBGAMLKEY_COMBAT_LINK = "combat";
	public const string BBGAMLKEY_TRADE_LINK = "trade";

	// gamlItems
	public const string BBITEM_TYPE_NAME = "playerName"; 
	public const string BBITEM_TYPE_ATTACK = "attackStat";  
	public const string BBITEM_TYPE_DEFEND = "defendStat";  
	public const string BBITEM_TYPE_LIFE = "lifeStat";  
	public const string BBITEM_TYPE_TALENT = "talentStat";  
	public const string BBITEM_TYPE_SHIELD = "shield";  
	public const string BBITEM_TYPE_MISC = "misc";
	public const string BBITEM_TYPE_HIDDEN = "hidden";
	public const string BBITEM_TYPE_KNOWLEDGE = "knowledge";
	public const string BBITEM_TYPE_STAT = "stat";

	// potential item types: 
	public const string BBITEM_TYPE_MELEE = "melee";
	public const string BBITEM_TYPE_RANGED = "ranged";
	public const string BBITEM_TYPE_ARMOUR = "armour";
	public const string BBITEM_TYPE_HELMET = "helmet";
	public const string BBITEM_TYPE_GLOVES = "gloves";
	public const string BBITEM_TYPE_BOOTS = "boots";
	/// <summary>
	/// The legs type is spelled "legArmour", with the same British spelling as "armour".
	/// </summary>
	public const string BBITEM_TYPE_LEGS = "legArmour";
	public const string BBITEM_TYPE_RING = "ring";
	public const string BBITEM_TYPE_TRINKET = "trinket";
	public const string BBITEM_TYPE_PROXY = "proxy";
	public const string BBITEM_TYPE_RANGED_ATTACK = "rangedAttackStat";

	// gamlItems only:
	public const string BBITEM_TYPE_AWARD = "award";
	public const string BBITEM_TYPE_ROLL = "roll";		// linkType with some extra characteristics
	public const string BBITEM_TYPE_EXTRA = "extra";
	public const string BBITEM_TYPE_SECTION = "section";

	public const string BBITEM_TYPE_SKILLCHECK = "skillcheck";
	public const string BBITEM_TYPE_COMBAT = "combat";
	public const string BBITEM_TYPE_HEALING = "healing";
	public const string BBITEM_TYPE_AILMENT = "ailment";
	public const string BBITEM_TYPE_PERK = "perk";

	// cash item
	public const string BBITEM_TYPE_CASH = "currency";

	// enemy item
	public const string BBITEM_TYPE_ENEMY  = "enemy";

	// bookmark item
	public const string BBITEM_TYPE_BOOKMARK = "bookmark";
	public const string BBITEM_TYPE_ACHIEVEMENT = "achievement";
	public const string BBITEM_TYPE_IMAGE_ACHIEVEMENT = "imageAchievement";
	public const string BBITEM_TYPE_PLACED_BOOKMARK = "placedBookmark";

	public const string BBITEM_TYPE_BUFF = "buff";
	public const string BBITEM_TYPE_DEBUFF = "debuff";

	// these are hard-coded gamlItem ids
	public const string BBGAML_ITEM_ID_CHARACTER_CREATED = "CharacterFullyCreated";
	/// <summary>
	/// These ids use PascalCase, and the dead-character id adds a BB prefix, so each must be
	/// matched as written.
	/// </summary>
	public const string BBGAML_ITEM_ID_CHARACTER_DEAD = "BBCharacterIsDead";
	public const string BBGAML_ITEM_ID_DIFFICULTY_NOVICE = "DifficultyLevelNovice";
	public const string BBGAML_ITEM_ID_DIFFICULTY_BOOKWORM = "DifficultyLevelBookworm";
	public const string BBGAML_ITEM_ID_DIFFICULTY_CLASSIC = "DifficultyLevelClassic";

	// these get added to packet for roll tallies
	public const string BBROLL_SKILL_STATUS_KEY = "didPassSkillCheck";
	/// <summary>
	/// One key per check kind, so a tally can carry a skill result and a combat result side by side
	/// without one overwriting the other.
	/// </summary>
	public const string BBROLL_COMBAT_STATUS_KEY = "didWinCombat";
}
