/*
 * Holds one shared, static instance for each localized text or image key, so other code can reach
 * localized content through typed fields instead of repeating key strings. Each field is built
 * once from a key string that matches its own field name exactly, using LocalizedTexture for image
 * entries and LocalizedString for text entries. Being static readonly, the references cannot be
 * reassigned after type initialization, but the objects behind them can still have methods called
 * on them. Init is the only method: it completes SHARED_VERSION by inserting the current version
 * text, and because nothing in the class calls it, startup code has to call it before that entry
 * is shown.
 */
using UnityEngine;

/// <summary>
/// As a static class it has no instances. C# runs the field initializers below in textual order
/// during type initialization, which happens no later than the first read of any field, so every
/// instance exists before any caller can reach one.
/// </summary>
public static class Localized 
{
	/// <summary>
	/// The shared group mixes both kinds: SHARED_GEMSHOP and SHARED_EVERYPLAY are LocalizedTexture,
	/// while the other shared entries are LocalizedString. When adding or moving an entry, check
	/// which of the two types its key belongs to, because the declared type decides which class
	/// receives the key.
	/// </summary>
	public static readonly LocalizedTexture SHARED_GEMSHOP = new LocalizedTexture("SHARED_GEMSHOP");
	public static readonly LocalizedString SHARED_PLAY = new LocalizedString("SHARED_PLAY");
	public static readonly LocalizedTexture SHARED_EVERYPLAY = new LocalizedTexture("SHARED_EVERYPLAY");
	/// <summary>
	/// SHARED_VERSION is the only entry changed after construction, through Init below. Until Init
	/// runs it holds only what its constructor set up from the key, and it gets no inserted text
	/// from this class.
	/// </summary>
	public static readonly LocalizedString SHARED_VERSION = new LocalizedString("SHARED_VERSION");
	public static readonly LocalizedString SHARED_SHOP = new LocalizedString("SHARED_SHOP");
	public static readonly LocalizedString SHARED_BUY = new LocalizedString("SHARED_BUY");
	public static readonly LocalizedString SHARED_LOADING = new LocalizedString("SHARED_LOADING");
	
	/// <summary>
	/// Every MAIN_ entry is a LocalizedTexture, so this group supplies images rather than text. The
	/// key strings still follow the same naming rule as the string entries, which keeps both kinds
	/// in one key namespace.
	/// </summary>
	public static readonly LocalizedTexture MAIN_GAMETITLE = new LocalizedTexture("MAIN_GAMETITLE");
	public static readonly LocalizedTexture MAIN_SCORE = new LocalizedTexture("MAIN_SCORE"); 
	public static readonly LocalizedTexture MAIN_PLAYBUTTON = new LocalizedTexture("MAIN_PLAYBUTTON"); 
	public static readonly LocalizedTexture MAIN_PILOTS = new LocalizedTexture("MAIN_PILOTS");
	
	/// <summary>
	/// Each setting that can be toggled has separate _ON and _OFF entries, each with its own key
	/// and instance. Showing a toggle's state therefore means choosing one field of the pair; no
	/// single entry covers both states.
	/// </summary>
	public static readonly LocalizedString SETTINGS_MENUTITLE = new LocalizedString("SETTINGS_MENUTITLE");
	public static readonly LocalizedString SETTINGS_SOUND_ON = new LocalizedString("SETTINGS_SOUND_ON");
	public static readonly LocalizedString SETTINGS_SOUND_OFF = new LocalizedString("SETTINGS_SOUND_OFF");
	public static readonly LocalizedString SETTINGS_AUTORENEW_ON = new LocalizedString("SETTINGS_AUTORENEW_ON");
	public static readonly LocalizedString SETTINGS_AUTORENEW_OFF = new LocalizedString("SETTINGS_AUTORENEW_OFF");
	public static readonly LocalizedString SETTINGS_TUTORIAL_ON = new LocalizedString("SETTINGS_TUTORIAL_ON");
	public static readonly LocalizedString SETTINGS_TUTORIAL_OFF = new LocalizedString("SETTINGS_TUTORIAL_OFF");
	public static readonly LocalizedString SETTINGS_RESTORE = new LocalizedString("SETTINGS_RESTORE");
	public static readonly LocalizedString SETTINGS_PRIVACY = new LocalizedString("SETTINGS_PRIVACY");
	
	/// <summary>
	/// Names and quotes use the same five pilot suffixes in the same order, so each name field has
	/// a matching quote field. Adding a pilot means adding both fields, or code that pairs them by
	/// suffix will have nothing to pair with.
	/// </summary>
	public static readonly LocalizedString CHARACTER_PILOTNAME_ALBIN = new LocalizedString("CHARACTER_PILOTNAME_ALBIN");
	public static readonly LocalizedString CHARACTER_PILOTNAME_CHIHIRO = new LocalizedString("CHARACTER_PILOTNAME_CHIHIRO");
	public static readonly LocalizedString CHARACTER_PILOTNAME_COYOTE = new LocalizedString("CHARACTER_PILOTNAME_COYOTE");
	public static readonly LocalizedString CHARACTER_PILOTNAME_DUKE = new LocalizedString("CHARACTER_PILOTNAME_DUKE");
	public static readonly LocalizedString CHARACTER_PILOTNAME_PANZER = new LocalizedString("CHARACTER_PILOTNAME_PANZER");
	public static readonly LocalizedString CHARACTER_PILOTQUOTE_ALBIN = new LocalizedString("CHARACTER_PILOTQUOTE_ALBIN");
	public static readonly LocalizedString CHARACTER_PILOTQUOTE_CHIHIRO = new LocalizedString("CHARACTER_PILOTQUOTE_CHIHIRO");
	public static readonly LocalizedString CHARACTER_PILOTQUOTE_COYOTE = new LocalizedString("CHARACTER_PILOTQUOTE_COYOTE");
	public static readonly LocalizedString CHARACTER_PILOTQUOTE_DUKE = new LocalizedString("CHARACTER_PILOTQUOTE_DUKE");
	public static readonly LocalizedString CHARACTER_PILOTQUOTE_PANZER = new LocalizedString("CHARACTER_PILOTQUOTE_PANZER");
	/// <summary>
	/// CHARACTER_UNLOCK is not tied to a pilot suffix, so one entry serves every pilot.
	/// </summary>
	public static readonly LocalizedString CHARACTER_UNLOCK = new LocalizedString("CHARACTER_UNLOCK");
	
	/// <summary>
	/// Comic titles are numbered 1 to 4 as separate fields. Nothing here maps a number to a field,
	/// so any code that picks a title by index has to make that mapping itself and must be extended
	/// along with it when a title is added.
	/// </summary>
	public static readonly LocalizedString COMICS_COMICTITLE_1 = new LocalizedString("COMICS_COMICTITLE_1");
	public static readonly LocalizedString COMICS_COMICTITLE_2 = new LocalizedString("COMICS_COMICTITLE_2");
	public static readonly LocalizedString COMICS_COMICTITLE_3 = new LocalizedString("COMICS_COMICTITLE_3");
	public static readonly LocalizedString COMICS_COMICTITLE_4 = new LocalizedString("COMICS_COMICTITLE_4");
	public static readonly LocalizedString COMICS_PLAYTOUNLOCK = new LocalizedString("COMICS_PLAYTOUNLOCK");
	public static readonly LocalizedString COMICS_SWIPE = new LocalizedString("COMICS_SWIPE");
	
	/// <summary>
	/// The gem shop group holds several numbered runs: tabs 1 to 3, upgrade titles 1 to 4 and life
	/// pods 1 to 3. Each numbered entry is its own field, and the numbers exist only inside the
	/// names and keys.
	/// </summary>
	public static readonly LocalizedString GEMSHOP_TITLE = new LocalizedString("GEMSHOP_TITLE");
	public static readonly LocalizedString GEMSHOP_GEMDOUBLER = new LocalizedString("GEMSHOP_GEMDOUBLER");
	public static readonly LocalizedString GEMSHOP_GEMCRATE = new LocalizedString("GEMSHOP_GEMCRATE");
	public static readonly LocalizedString GEMSHOP_CASEOFGEMS = new LocalizedString("GEMSHOP_CASEOFGEMS");
	public static readonly LocalizedString GEMSHOP_BUCKETOFGEMS = new LocalizedString("GEMSHOP_BUCKETOFGEMS");
	public static readonly LocalizedString GEMSHOP_SMALLGEMSTASH = new LocalizedString("GEMSHOP_SMALLGEMSTASH");
	/// <summary>
	/// Tab keys stop at 3; a new tab needs a new field here with a key string that matches its
	/// name.
	/// </summary>
	public static readonly LocalizedString GEMSHOP_TAB1 = new LocalizedString("GEMSHOP_TAB1");
	public static readonly LocalizedString GEMSHOP_TAB2 = new LocalizedString("GEMSHOP_TAB2");
	public static readonly LocalizedString GEMSHOP_TAB3 = new LocalizedString("GEMSHOP_TAB3");
	/// <summary>
	/// Upgrade titles run from 1 to 4, which is one more than the tab count, so the two runs cannot
	/// be indexed together.
	/// </summary>
	public static readonly LocalizedString GEMSHOP_UPGRADE_TITLE1 = new LocalizedString("GEMSHOP_UPGRADE_TITLE1");
	public static readonly LocalizedString GEMSHOP_UPGRADE_TITLE2 = new LocalizedString("GEMSHOP_UPGRADE_TITLE2");
	public static readonly LocalizedString GEMSHOP_UPGRADE_TITLE3 = new LocalizedString("GEMSHOP_UPGRADE_TITLE3");
	public static readonly LocalizedString GEMSHOP_UPGRADE_TITLE4 = new LocalizedString("GEMSHOP_UPGRADE_TITLE4");
	/// <summary>
	/// Life pod entries are numbered 1 to 3 and kept apart from the plural REWARD_LIFEPODS and
	/// MESSAGE_ADDEDLIFEPODS entries further down.
	/// </summary>
	public static readonly LocalizedString GEMSHOP_LIFEPOD1 = new LocalizedString("GEMSHOP_LIFEPOD1");
	public static readonly LocalizedString GEMSHOP_LIFEPOD2 = new LocalizedString("GEMSHOP_LIFEPOD2");
	public static readonly LocalizedString GEMSHOP_LIFEPOD3 = new LocalizedString("GEMSHOP_LIFEPOD3");
	public static readonly LocalizedString GEMSHOP_SPACECRATE = new LocalizedString("GEMSHOP_SPACECRATE");

	/// <summary>
	/// Briefing entries come in header and description pairs: a default pair, a pair for the case
	/// named BOOSTALLUSED, and numbered pairs 1 to 5, each header directly followed by its
	/// description. Keeping the pairs adjacent and equally numbered makes a missing half easy to
	/// spot.
	/// </summary>
	public static readonly LocalizedString BRIEFING_DEFAULTHEADER = new LocalizedString("BRIEFING_DEFAULTHEADER");
	public static readonly LocalizedString BRIEFING_DEFAULTDESCRIPTION = new LocalizedString("BRIEFING_DEFAULTDESCRIPTION");
	public static readonly LocalizedString BRIEFING_BOOSTALLUSEDHEADER = new LocalizedString("BRIEFING_BOOSTALLUSEDHEADER");
	public static readonly LocalizedString BRIEFING_BOOSTALLUSEDDESCRIPTION = new LocalizedString("BRIEFING_BOOSTALLUSEDDESCRIPTION");
	/// <summary>
	/// The numbered boost pairs stop at 5. A sixth boost needs both a header and a description
	/// field, since nothing here produces keys from a number.
	/// </summary>
	public static readonly LocalizedString BRIEFING_BOOSTHEADER_1 = new LocalizedString("BRIEFING_BOOSTHEADER_1");
	public static readonly LocalizedString BRIEFING_BOOSTDESCRIPTION_1 = new LocalizedString("BRIEFING_BOOSTDESCRIPTION_1");
	public static readonly LocalizedString BRIEFING_BOOSTHEADER_2 = new LocalizedString("BRIEFING_BOOSTHEADER_2");
	public static readonly LocalizedString BRIEFING_BOOSTDESCRIPTION_2 = new LocalizedString("BRIEFING_BOOSTDESCRIPTION_2");
	public static readonly LocalizedString BRIEFING_BOOSTHEADER_3 = new LocalizedString("BRIEFING_BOOSTHEADER_3");
	public static readonly LocalizedString BRIEFING_BOOSTDESCRIPTION_3 = new LocalizedString("BRIEFING_BOOSTDESCRIPTION_3");
	public static readonly LocalizedString BRIEFING_BOOSTHEADER_4 = new LocalizedString("BRIEFING_BOOSTHEADER_4");
	public static readonly LocalizedString BRIEFING_BOOSTDESCRIPTION_4 = new LocalizedString("BRIEFING_BOOSTDESCRIPTION_4");
	public static readonly LocalizedString BRIEFING_BOOSTHEADER_5 = new LocalizedString("BRIEFING_BOOSTHEADER_5");
	public static readonly LocalizedString BRIEFING_BOOSTDESCRIPTION_5 = new LocalizedString("BRIEFING_BOOSTDESCRIPTION_5");
	public static readonly LocalizedString BRIEFING_FREE = new LocalizedString("BRIEFING_FREE");
	public static readonly LocalizedString BRIEFING_SLOTLOCKED = new LocalizedString("BRIEFING_SLOTLOCKED");
	/// <summary>
	/// BOOSTUSELEFT and BOOSTUSESLEFT are separate singular and plural keys. Nothing here chooses
	/// between them, so the code that shows a remaining count has to pick one, for example the
	/// singular for 1 and the plural for 0 or 2.
	/// </summary>
	public static readonly LocalizedString BRIEFING_BOOSTUSELEFT = new LocalizedString("BRIEFING_BOOSTUSELEFT");
	public static readonly LocalizedString BRIEFING_BOOSTUSESLEFT = new LocalizedString("BRIEFING_BOOSTUSESLEFT");

	/// <summary>
	/// Gameplay prompts have one field per swipe direction and one per tap axis. Each is its own
	/// key, so a prompt is chosen by field rather than built from a direction value.
	/// </summary>
	public static readonly LocalizedString GAME_SWIPEUP = new LocalizedString("GAME_SWIPEUP");
	public static readonly LocalizedString GAME_SWIPEDOWN = new LocalizedString("GAME_SWIPEDOWN");
	public static readonly LocalizedString GAME_SWIPELEFT = new LocalizedString("GAME_SWIPELEFT");
	public static readonly LocalizedString GAME_SWIPERIGHT = new LocalizedString("GAME_SWIPERIGHT");
	public static readonly LocalizedString GAME_TAPVERTICAL = new LocalizedString("GAME_TAPVERTICAL");
	public static readonly LocalizedString GAME_TAPHORIZONTAL = new LocalizedString("GAME_TAPHORIZONTAL");
	public static readonly LocalizedString GAME_COUNTDOWN = new LocalizedString("GAME_COUNTDOWN");

	/// <summary>
	/// The pause group has a single entry, yet it keeps the prefix naming used by the other groups.
	/// </summary>
	public static readonly LocalizedString PAUSE_RESUME = new LocalizedString("PAUSE_RESUME");

	/// <summary>
	/// Reward entries include tokens for just two pilots, CHIHIRO and DUKE, unlike the five used in
	/// the character group, so code that looks up a token entry by pilot will find no field for the
	/// other three.
	/// </summary>
	public static readonly LocalizedString REWARD_TAPOPEN = new LocalizedString("REWARD_TAPOPEN");
	public static readonly LocalizedString REWARD_TAPCONTINUE = new LocalizedString("REWARD_TAPCONTINUE");
	public static readonly LocalizedString REWARD_GEMS = new LocalizedString("REWARD_GEMS");
	public static readonly LocalizedString REWARD_TOKENCHIHIRO = new LocalizedString("REWARD_TOKENCHIHIRO");
	public static readonly LocalizedString REWARD_TOKENDUKE = new LocalizedString("REWARD_TOKENDUKE");
	public static readonly LocalizedString REWARD_COMIC = new LocalizedString("REWARD_COMIC");
	/// <summary>
	/// REWARD_LIFEPOD and REWARD_LIFEPODS are singular and plural keys kept as separate fields, so
	/// the caller picks one based on the count it shows.
	/// </summary>
	public static readonly LocalizedString REWARD_LIFEPOD = new LocalizedString("REWARD_LIFEPOD");
	public static readonly LocalizedString REWARD_LIFEPODS = new LocalizedString("REWARD_LIFEPODS");

	/// <summary>
	/// Two separate score keys exist under different prefixes, so game over and high score text can
	/// differ even though both fields are LocalizedString.
	/// </summary>
	public static readonly LocalizedString GAMEOVER_SCORE = new LocalizedString("GAMEOVER_SCORE");
	public static readonly LocalizedString HIGHSCORE_SCORE = new LocalizedString("HIGHSCORE_SCORE");

	/// <summary>
	/// Friends entries include two connect variants plus one tied to play, each with its own key.
	/// The digits in FRIENDS_YOU_GET_5000 belong to the key itself; changing the amount shown
	/// elsewhere does not change this key.
	/// </summary>
	public static readonly LocalizedString FRIENDS_MENUTITLE = new LocalizedString("FRIENDS_MENUTITLE");
	public static readonly LocalizedString FRIENDS_CONNECT = new LocalizedString("FRIENDS_CONNECT");
	public static readonly LocalizedString FRIENDS_CONNECT2 = new LocalizedString("FRIENDS_CONNECT2");
	public static readonly LocalizedString FRIENDS_CONNECT_PLAY = new LocalizedString("FRIENDS_CONNECT_PLAY");
	public static readonly LocalizedString FRIENDS_YOU_GET_5000 = new LocalizedString("FRIENDS_YOU_GET_5000");

	/// <summary>
	/// Credit headings are one field per role. Their order here has no effect, because each field
	/// is only reached by name.
	/// </summary>
	public static readonly LocalizedString CREDITS_DEVELOPERS = new LocalizedString("CREDITS_DEVELOPERS");
	public static readonly LocalizedString CREDITS_CONCEPTDESIGN = new LocalizedString("CREDITS_CONCEPTDESIGN");
	public static readonly LocalizedString CREDITS_PRODUCERS = new LocalizedString("CREDITS_PRODUCERS");
	public static readonly LocalizedString CREDITS_ART = new LocalizedString("CREDITS_ART");
	public static readonly LocalizedString CREDITS_ANIMATION = new LocalizedString("CREDITS_ANIMATION");
	public static readonly LocalizedString CREDITS_LEADPROGRAMMING = new LocalizedString("CREDITS_LEADPROGRAMMING");
	public static readonly LocalizedString CREDITS_ADDITIONALPROGRAMMING = new LocalizedString("CREDITS_ADDITIONALPROGRAMMING");
	public static readonly LocalizedString CREDITS_MUSIC = new LocalizedString("CREDITS_MUSIC");
	public static readonly LocalizedString CREDITS_SOUND = new LocalizedString("CREDITS_SOUND");
	public static readonly LocalizedString CREDITS_PROJECTMANAGER = new LocalizedString("CREDITS_PROJECTMANAGER");
	public static readonly LocalizedString CREDITS_MARKETING = new LocalizedString("CREDITS_MARKETING");
	public static readonly LocalizedString CREDITS_SUPPORT = new LocalizedString("CREDITS_SUPPORT");
	public static readonly LocalizedString CREDITS_THANKS = new LocalizedString("CREDITS_THANKS");

	/// <summary>
	/// Popup entries mix generic button labels (yes, no, ok, continue, not now) with title and
	/// description pairs for particular dialogs. The paired entries use _TITLE and _DESCRIPTION or
	/// _TEXT suffixes, so a dialog reads two fields from this class.
	/// </summary>
	public static readonly LocalizedString POPUP_YES = new LocalizedString("POPUP_YES");
	public static readonly LocalizedString POPUP_NO = new LocalizedString("POPUP_NO");
	public static readonly LocalizedString POPUP_OK = new LocalizedString("POPUP_OK");
	public static readonly LocalizedString POPUP_GEMSNEEDED_TITLE = new LocalizedString("POPUP_GEMSNEEDED_TITLE");
	public static readonly LocalizedString POPUP_GEMSNEEDED_DESCRIPTION = new LocalizedString("POPUP_GEMSNEEDED_DESCRIPTION");
	/// <summary>
	/// The doubler popup has one title and three separate result texts, which lets a purchase or
	/// restore outcome show its own message without sharing a key.
	/// </summary>
	public static readonly LocalizedString POPUP_DOUBLER_TITLE = new LocalizedString("POPUP_DOUBLER_TITLE");
	public static readonly LocalizedString POPUP_DOUBLER_ALREADYRESTORED = new LocalizedString("POPUP_DOUBLER_ALREADYRESTORED");
	public static readonly LocalizedString POPUP_DOUBLER_RESTORED = new LocalizedString("POPUP_DOUBLER_RESTORED");
	public static readonly LocalizedString POPUP_DOUBLER_ALREADYOWNED = new LocalizedString("POPUP_DOUBLER_ALREADYOWNED");
	public static readonly LocalizedString POPUP_BUYPILOT_TITLE = new LocalizedString("POPUP_BUYPILOT_TITLE");
	public static readonly LocalizedString POPUP_BUYPILOT_DESCRIPTION = new LocalizedString("POPUP_BUYPILOT_DESCRIPTION");
	public static readonly LocalizedString POPUP_STOREUNAVAILABLE_TITLE = new LocalizedString("POPUP_STOREUNAVAILABLE_TITLE");
	public static readonly LocalizedString POPUP_STOREUNAVAILABLE_DESCRIPTION = new LocalizedString("POPUP_STOREUNAVAILABLE_DESCRIPTION");
	/// <summary>
	/// The connecting, posting and retrieving entries are single texts without a title partner,
	/// unlike the paired popup entries around them.
	/// </summary>
	public static readonly LocalizedString POPUP_CONNECTINGSTORE = new LocalizedString("POPUP_CONNECTINGSTORE");
	public static readonly LocalizedString POPUP_POSTINGFACEBOOK = new LocalizedString("POPUP_POSTINGFACEBOOK");
	public static readonly LocalizedString POPUP_POSTINGTWITTER = new LocalizedString("POPUP_POSTINGTWITTER");
	public static readonly LocalizedString POPUP_CONTINUE = new LocalizedString("POPUP_CONTINUE");
	public static readonly LocalizedString POPUP_LIFEPODSNEEDED_TITLE = new LocalizedString("POPUP_LIFEPODSNEEDED_TITLE");
	public static readonly LocalizedString POPUP_LIFEPODSNEEDED_DESCRIPTION = new LocalizedString("POPUP_LIFEPODSNEEDED_DESCRIPTION");
	public static readonly LocalizedString POPUP_RATEME_TITLE = new LocalizedString("POPUP_RATEME_TITLE");
	public static readonly LocalizedString POPUP_RATEME_TEXT = new LocalizedString("POPUP_RATEME_TEXT");
	public static readonly LocalizedString POPUP_NEXT_DAILY_CRATE = new LocalizedString("POPUP_NEXT_DAILY_CRATE");
	public static readonly LocalizedString POPUP_CONNECTING = new LocalizedString("POPUP_CONNECTING");
	public static readonly LocalizedString POPUP_NOT_NOW = new LocalizedString("POPUP_NOT_NOW");
	public static readonly LocalizedString POPUP_CONTACTINGFACEBOOK = new LocalizedString("POPUP_CONTACTINGFACEBOOK");
	public static readonly LocalizedString POPUP_RETRIEVINGFACEBOOKHIGHSCORE = new LocalizedString("POPUP_RETRIEVINGFACEBOOKHIGHSCORE");
	public static readonly LocalizedString POPUP_FB_UNAVAILABLE_TITLE = new LocalizedString("POPUP_FB_UNAVAILABLE_TITLE");
	public static readonly LocalizedString POPUP_FB_UNAVAILABLE_DESCRIPTION = new LocalizedString("POPUP_FB_UNAVAILABLE_DESCRIPTION");
	
	/// <summary>
	/// Mission keys are split by prefix into pickup, score and move groups. Every group is a flat
	/// list of fields, so the link between a mission and its text lives in whatever code chooses
	/// the field.
	/// </summary>
	public static readonly LocalizedString MISSION_PICKUP_BLUE = new LocalizedString("MISSION_PICKUP_BLUE");
	public static readonly LocalizedString MISSION_PICKUP_YELLOW = new LocalizedString("MISSION_PICKUP_YELLOW");
	public static readonly LocalizedString MISSION_PICKUP_RED = new LocalizedString("MISSION_PICKUP_RED");
	public static readonly LocalizedString MISSION_PICKUP_SHIELD = new LocalizedString("MISSION_PICKUP_SHIELD");
	public static readonly LocalizedString MISSION_PICKUP_MAGNET = new LocalizedString("MISSION_PICKUP_MAGNET");
	public static readonly LocalizedString MISSION_PICKUP_MULTIPLIER = new LocalizedString("MISSION_PICKUP_MULTIPLIER");
	public static readonly LocalizedString MISSION_PICKUP_GEMSWITHMAGNET = new LocalizedString("MISSION_PICKUP_GEMSWITHMAGNET");
	
	/// <summary>
	/// Score mission entries each name a condition under which points count. Each condition has its
	/// own key, so adding one means adding a field here as well as the game logic that uses it.
	/// </summary>
	public static readonly LocalizedString MISSION_SCORE_POINTS = new LocalizedString("MISSION_SCORE_POINTS");
	public static readonly LocalizedString MISSION_SCORE_WITHOUTGEMS = new LocalizedString("MISSION_SCORE_WITHOUTGEMS");
	public static readonly LocalizedString MISSION_SCORE_WITHOUTDAMAGE = new LocalizedString("MISSION_SCORE_WITHOUTDAMAGE");
	public static readonly LocalizedString MISSION_SCORE_WITHOUTELECTRICBEAM = new LocalizedString("MISSION_SCORE_WITHOUTELECTRICBEAM");
	public static readonly LocalizedString MISSION_SCORE_USINGEMP = new LocalizedString("MISSION_SCORE_USINGEMP");
	public static readonly LocalizedString MISSION_SCORE_WHILEDAMAGED = new LocalizedString("MISSION_SCORE_WHILEDAMAGED");
	public static readonly LocalizedString MISSION_SCORE_WHILESHIELD = new LocalizedString("MISSION_SCORE_WHILESHIELD");
	public static readonly LocalizedString MISSION_SCORE_WHILESCORECHASER = new LocalizedString("MISSION_SCORE_WHILESCORECHASER");

	/// <summary>
	/// Move mission entries are listed as they stand. Each key string is copied exactly from the
	/// field name, so a spelling change in the name has to be made in the key string too, or the
	/// two will no longer match.
	/// </summary>
	public static readonly LocalizedString MISSION_MOVE_BARRELROLLS = new LocalizedString("MISSION_MOVE_BARRELROLLS");
	public static readonly LocalizedString MISSION_MOVE_BARRELROLLSNARROWSPOT = new LocalizedString("MISSION_MOVE_BARRELROLLSNARROWSPOT");
	public static readonly LocalizedString MISSION_MOVE_NARROWSPOTSINAROW = new LocalizedString("MISSION_MOVE_NARROWSPOTSINAROW");
	public static readonly LocalizedString MISSION_MOVE_SURVIVEDAMAGE = new LocalizedString("MISSION_MOVE_SURVIVEDAMAGE");
	public static readonly LocalizedString MISSION_MOVE_HITELECTRICBEAMS = new LocalizedString("MISSION_MOVE_HITELECTRICBEAMS");
	public static readonly LocalizedString MISSION_MOVE_SHILEDSWITHOUTCRASH = new LocalizedString("MISSION_MOVE_SHILEDSWITHOUTCRASH");
	public static readonly LocalizedString MISSION_MOVE_HITOBSTACLESWITHSHIELD = new LocalizedString("MISSION_MOVE_HITOBSTACLESWITHSHIELD");
	public static readonly LocalizedString MISSION_MOVE_HITMINES = new LocalizedString("MISSION_MOVE_HITMINES");
	public static readonly LocalizedString MISSION_MOVE_GRAZE = new LocalizedString("MISSION_MOVE_GRAZE");

	/// <summary>
	/// These two mission entries sit outside the pickup, score and move groups and are not tied to
	/// a mission kind.
	/// </summary>
	public static readonly LocalizedString MISSION_TUTORIAL = new LocalizedString("MISSION_TUTORIAL");
	public static readonly LocalizedString MISSION_REMANING = new LocalizedString("MISSION_REMANING");
	
	/// <summary>
	/// Message entries mostly come as failure and success pairs per service or as added and
	/// received notices. Each one is an independent key, so a caller shows an outcome by choosing
	/// the field that matches it.
	/// </summary>
	public static readonly LocalizedString MESSAGE_JOINED = new LocalizedString("MESSAGE_JOINED");
	public static readonly LocalizedString MESSAGE_RECIEVEDGEMS = new LocalizedString("MESSAGE_RECIEVEDGEMS");
	public static readonly LocalizedString MESSAGE_ADDEDGEMS = new LocalizedString("MESSAGE_ADDEDGEMS");
	public static readonly LocalizedString MESSAGE_DOUBLERBOUGHT = new LocalizedString("MESSAGE_DOUBLERBOUGHT");
	public static readonly LocalizedString MESSAGE_FACEBOOKFAILED = new LocalizedString("MESSAGE_FACEBOOKFAILED");
	public static readonly LocalizedString MESSAGE_FACEBOOKSUCCESS = new LocalizedString("MESSAGE_FACEBOOKSUCCESS");
	public static readonly LocalizedString MESSAGE_TWITTERFAILED = new LocalizedString("MESSAGE_TWITTERFAILED");
	public static readonly LocalizedString MESSAGE_TWITTERSUCCESS = new LocalizedString("MESSAGE_TWITTERSUCCESS");
	public static readonly LocalizedString MESSAGE_ACHIEVEMENTUNLOCKED = new LocalizedString("MESSAGE_ACHIEVEMENTUNLOCKED");
	public static readonly LocalizedString MESSAGE_COMICAVAILABLE = new LocalizedString("MESSAGE_COMICAVAILABLE");
	public static readonly LocalizedString MESSAGE_MISSIONCOMPLETE = new LocalizedString("MESSAGE_MISSIONCOMPLETE");
	public static readonly LocalizedString MESSAGE_UNLOCKABLE = new LocalizedString("MESSAGE_UNLOCKABLE");
	public static readonly LocalizedString MESSAGE_ADDEDLIFEPODS = new LocalizedString("MESSAGE_ADDEDLIFEPODS");
	public static readonly LocalizedString MESSAGE_FACEBOOK_REWARD = new LocalizedString("MESSAGE_FACEBOOK_REWARD");

	/// <summary>
	/// Achievement entries include four pilot names, without ALBIN, so the set of pilot suffixes
	/// here is not the same as in the character or reward groups. Code that maps pilots to
	/// achievements must allow for a pilot with no field.
	/// </summary>
	public static readonly LocalizedString ACHIEVEMENT_STUBBORN = new LocalizedString("ACHIEVEMENT_STUBBORN");
	public static readonly LocalizedString ACHIEVEMENT_PERSISTENCE = new LocalizedString("ACHIEVEMENT_PERSISTENCE");
	public static readonly LocalizedString ACHIEVEMENT_MASTERFLYER = new LocalizedString("ACHIEVEMENT_MASTERFLYER");
	public static readonly LocalizedString ACHIEVEMENT_LOOKATME = new LocalizedString("ACHIEVEMENT_LOOKATME");
	public static readonly LocalizedString ACHIEVEMENT_YIEEEHAAAAW = new LocalizedString("ACHIEVEMENT_YIEEEHAAAAW");
	public static readonly LocalizedString ACHIEVEMENT_POWERUP = new LocalizedString("ACHIEVEMENT_POWERUP");
	public static readonly LocalizedString ACHIEVEMENT_DEEPFRIED = new LocalizedString("ACHIEVEMENT_DEEPFRIED");
	public static readonly LocalizedString ACHIEVEMENT_KABOOOM = new LocalizedString("ACHIEVEMENT_KABOOOM");
	public static readonly LocalizedString ACHIEVEMENT_CLOSESHAVE = new LocalizedString("ACHIEVEMENT_CLOSESHAVE");
	public static readonly LocalizedString ACHIEVEMENT_SHIELDSUP = new LocalizedString("ACHIEVEMENT_SHIELDSUP");
	public static readonly LocalizedString ACHIEVEMENT_CURIOUS = new LocalizedString("ACHIEVEMENT_CURIOUS");
	public static readonly LocalizedString ACHIEVEMENT_GADGETS = new LocalizedString("ACHIEVEMENT_GADGETS");
	public static readonly LocalizedString ACHIEVEMENT_ENGINEER = new LocalizedString("ACHIEVEMENT_ENGINEER");
	public static readonly LocalizedString ACHIEVEMENT_BIGSPENDER = new LocalizedString("ACHIEVEMENT_BIGSPENDER");
	public static readonly LocalizedString ACHIEVEMENT_DOUBLEMISSION = new LocalizedString("ACHIEVEMENT_DOUBLEMISSION");
	public static readonly LocalizedString ACHIEVEMENT_CLEANSLATE = new LocalizedString("ACHIEVEMENT_CLEANSLATE");
	public static readonly LocalizedString ACHIEVEMENT_MISSIONCRACKER = new LocalizedString("ACHIEVEMENT_MISSIONCRACKER");
	public static readonly LocalizedString ACHIEVEMENT_CHIHIRO = new LocalizedString("ACHIEVEMENT_CHIHIRO");
	public static readonly LocalizedString ACHIEVEMENT_COYOTE = new LocalizedString("ACHIEVEMENT_COYOTE");
	public static readonly LocalizedString ACHIEVEMENT_DUKE = new LocalizedString("ACHIEVEMENT_DUKE");
	public static readonly LocalizedString ACHIEVEMENT_PANZER = new LocalizedString("ACHIEVEMENT_PANZER");
	public static readonly LocalizedString ACHIEVEMENT_FULLHOUSE = new LocalizedString("ACHIEVEMENT_FULLHOUSE");
	public static readonly LocalizedString ACHIEVEMENT_NEEDMORECHARACTERS = new LocalizedString("ACHIEVEMENT_NEEDMORECHARACTERS");
	
	/// <summary>
	/// Social posts are numbered 1 to 3 for each of two services, plus two link entries and one
	/// share label. Nothing here picks a post number, so any rotation or random choice is done by
	/// the caller.
	/// </summary>
	public static readonly LocalizedString SOCIAL_TWITTER_POST_1 = new LocalizedString("SOCIAL_TWITTER_POST_1");
	public static readonly LocalizedString SOCIAL_TWITTER_POST_2 = new LocalizedString("SOCIAL_TWITTER_POST_2");
	public static readonly LocalizedString SOCIAL_TWITTER_POST_3 = new LocalizedString("SOCIAL_TWITTER_POST_3");
	public static readonly LocalizedString SOCIAL_FACEBOOK_POST_1 = new LocalizedString("SOCIAL_FACEBOOK_POST_1");
	public static readonly LocalizedString SOCIAL_FACEBOOK_POST_2 = new LocalizedString("SOCIAL_FACEBOOK_POST_2");
	public static readonly LocalizedString SOCIAL_FACEBOOK_POST_3 = new LocalizedString("SOCIAL_FACEBOOK_POST_3");
	public static readonly LocalizedString SOCIAL_FACEBOOK_LINK1 = new LocalizedString("SOCIAL_FACEBOOK_LINK1");
	public static readonly LocalizedString SOCIAL_FACEBOOK_LINK2 = new LocalizedString("SOCIAL_FACEBOOK_LINK2");
	public static readonly LocalizedString SOCIAL_SHARE = new LocalizedString("SOCIAL_SHARE");
		
	/// <summary>
	/// Tip entries are separate fields, and TIP_TIP stands next to the specific tips under the same
	/// prefix. A new tip needs its own field with a matching key string.
	/// </summary>
	public static readonly LocalizedString TIP_COLLECTTOKENS = new LocalizedString("TIP_COLLECTTOKENS");
	public static readonly LocalizedString TIP_BOOSTS = new LocalizedString("TIP_BOOSTS");
	public static readonly LocalizedString TIP_TAPVERTICAL = new LocalizedString("TIP_TAPVERTICAL");
	public static readonly LocalizedString TIP_VALUABLEGEMS = new LocalizedString("TIP_VALUABLEGEMS");
	public static readonly LocalizedString TIP_FREEBOOSTS = new LocalizedString("TIP_FREEBOOSTS");
	public static readonly LocalizedString TIP_LIFEPODS = new LocalizedString("TIP_LIFEPODS");
	public static readonly LocalizedString TIP_TIP = new LocalizedString("TIP_TIP");
	
	/// <summary>
	/// The last entry is a single LocalizedString with a key that matches its name, like every
	/// field above.
	/// </summary>
	public static readonly LocalizedString TILE_HISCORE = new LocalizedString("TILE_HISCORE");

	/// <summary>
	/// Init is the only code here that acts on an entry after construction. Nothing in this class
	/// calls it, so outside startup code must. Reading SHARED_VERSION inside it forces type
	/// initialization first, so all fields exist before the insert runs.
	/// </summary>
	public static void Init ()
	{
		// Version.Text is read when Init runs and passed as a one-element array, so SHARED_VERSION
		// receives whatever value it holds at that moment. A later change to Version.Text is not
		// picked up unless Init is called again, and no other entry receives substrings here.
		SHARED_VERSION.InsertSubStrings(new string[] { Version.Text });
	}
}
