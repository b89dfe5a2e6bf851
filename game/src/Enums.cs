/*
 * Declares the enumerations shared across the game. Some are bit sets: achievement, mission,
 * condition, comic, settings and direction values each take a separate bit, so several can be
 * stored in one int and tested with a bitwise AND. BoostEntry is a set of nibble masks for packing
 * boost slots into one int. The rest are plain ordinal lists for states, characters, products,
 * cameras and screen layouts.
 */
using System;

/// <summary>
/// Each member is a separate bit from 1 to 1 &lt;&lt; 26, so one int can carry several events at
/// once; for example, RunStart | PointsScored is 3.
/// </summary>
[Flags]
public enum AchievementEventType
{
	RunStart = 1 << 0,
	PointsScored = 1 << 1,
	VideoShared = 1 << 2,
	NarrowSpotTraversed = 1 << 3,
	PowerUpPickedUp = 1 << 4,
	ElectricBeamCollision = 1 << 5,
	MineCollision = 1 << 6,
	GrazeCollision = 1 << 7,
	SavedByShield = 1 << 8,
	RepairDroidUsed = 1 << 9,
	PowerShieldUsed = 1 << 10,
	EMPUsed = 1 << 11,
	PowerupDurationUsed = 1 << 12,
	ScoreChaserUsed = 1 << 13,
	AllBoostSlotsInUse = 1 << 14,
	RepairDroidBought = 1 << 15,
	GemsUsed = 1 << 16,
	MissionCompleted = 1 << 17,
	ChihiroUnlocked = 1 << 18,
	CoyoteUnlocked = 1 << 19,
	DukeUnlocked = 1 << 20,
	PlayingAsAlbin = 1 << 21,
	PlayingAsChihiro = 1 << 22,
	PlayingAsCoyote = 1 << 23,
	PlayingAsDuke = 1 << 24,
	PanzerUnlocked = 1 << 25,
	PlayingAsPanzer = 1 << 26
}

/// <summary>
/// Packs three boost slots into one int, one byte per slot. The high nibble holds the slot field
/// and the low nibble holds its remaining uses, each from 0 to 15. For example, 0x213000 gives
/// FirstSlot 2, FirstSlotUsesLeft 1 and SecondSlot 3, read by masking and then shifting right by
/// 20, 16 and 12 bits.
/// </summary>
[Flags]
public enum BoostEntry
{
	FirstSlot = 0xF00000,
	FirstSlotUsesLeft = 0x0F0000,
	SecondSlot = 0x00F000,
	SecondSlotUsesLeft = 0x000F00,
	ThirdSlot = 0x0000F0,
	ThirdSlotUsesLeft = 0x00000F
}

public enum BoostType
{
	RepairDroid,
	PowerShield,
	EMP,
	PowerupDuration,
	ScoreChaser,
	/// <summary>
	/// None comes last, so it is 5 and the default value of a BoostType field is RepairDroid (0).
	/// </summary>
	None
}

public enum BoxState
{
	Boxed,
	Unboxing,
	Unboxed
}

public enum CameraType
{
	Game,
	Menu,
	Credits,
	Reward,
	Comic,
	HighScore
}

public enum Character
{
	Albin,
	Chihiro,
	Coyote,
	Duke,
	Panzer,
	/// <summary>
	/// CurrentActive (5) follows the five characters, and the named ones line up with
	/// CharacterMask, so 1 &lt;&lt; (int)Character.Duke equals CharacterMask.Duke (8).
	/// </summary>
	CurrentActive
}

public enum CharacterMask
{
	Albin = 1 << 0,
	Chihiro = 1 << 1,
	Coyote = 1 << 2,
	Duke = 1 << 3,
	Panzer = 1 << 4
}

public enum ColliderType
{
	Sphere,
	Box
}

public enum CollisionType
{
	Frontal,
	Sideways,
	Graze
}

[Flags]
public enum ComicFlags
{
	Unlocked = 1 << 0,
	Unread = 1 << 1
}

[Flags]
public enum ConditionType
{
	RepairDroid = 1 << 0,
	PowerShield = 1 << 1,
	EMP = 1 << 2,
	PowerupDuration = 1 << 3,
	ScoreChaser = 1 << 4,
	ScoreMultiplier = 1 << 5,
	Magnet = 1 << 6,
	Shield = 1 << 7,
	SuperFuel = 1 << 8,
	Damaged = 1 << 9
}

[Flags]
public enum DBFlags
{
	Sound = 1 << 0,
	RenewBoosts = 1 << 1,
	DoubleGems = 1 << 2,
	Tutorial = 1 << 3,
	TutorialCompleted = 1 << 4,
	AppRated = 1 << 5,
	FacebookReward = 1 << 6
}

[Flags]
public enum Direction
{
	/// <summary>
	/// None is the zero value, meaning no direction bits are set.
	/// </summary>
	None = 0,
	Left = 1 << 0,
	Right = 1 << 1,
	Up = 1 << 2,
	Down = 1 << 3,
	TapToVertical = 1 << 4,
	TapToHorizontal = 1 << 5
}

public enum ElementType
{
	DoubleScore,
	Magnet,
	Shield,
	JoyRide,
	SpaceGem,
	Static,
	EletricBeam,
	NarrowSpot,
	SoftStatic,
	EMP,
	TutorialTrigger,
	TunnelWall,
	SoundTrigger,
	NarrowSpotMissed,
	RewardBox,
	MovementRestrictionTrigger,
	SlowDownTrigger
}

public enum ExclamationMark
{
	MainMenuUpgradesButton,
	MainMenuShopButton,
	MainMenuFriendsButton
}

public enum ExhaustColor
{
	Duke,
	Red1,
	Coyote,
	MintGreen
}

public enum GameState
{
	Overture,
	Tutorial,
	Beginning,
	Main
}

/// <summary>
/// The values are bit positions even without [Flags], so they combine with OR: EnteringAndExiting
/// is 6, FrontalSidewaysAndGraze is 56, and NotColliding is the empty 0.
/// </summary>
public enum IntersectionType
{
	NotColliding = 0,
	Colliding = 1,
	Entering = 2,
	Exiting = 4,
	EnteringAndExiting = Entering | Exiting,
	Frontal = 8,
	Sideways = 16,
	Graze = 32,
	FrontalSidewaysAndGraze = Frontal | Sideways | Graze,
	Wormhole = 64
}

[Flags]
public enum MissionEventType
{
	GemPickedUp = 1 << 0,
	BlueGemPickedUp = 1 << 1,
	YellowGemPickedUp = 1 << 2,
	RedGemPickedUp = 1 << 3,
	PowerUpPickedUp = 1 << 4,
	ShieldPickedUp = 1 << 5,
	MagnetPickedUp = 1 << 6,
	ScoreMultiplierPickedUp = 1 << 7,
	UNUSED = 1 << 8,
	ScoreChanged = 1 << 9,
	BarrelRoll = 1 << 10,
	NarrowSpot = 1 << 11,
	HorizontalNarrowSpot = 1 << 12,
	VerticalNarrowSpot = 1 << 13,
	NarrowSpotMissed = 1 << 14,
	Damaged = 1 << 15,
	FrontalCollision = 1 << 16,
	SidewayCollision = 1 << 17,
	GrazeCollision = 1 << 18,
	ElectricBeamCollision = 1 << 19,
	MineCollision = 1 << 20,
	ShieldTimeOut = 1 << 21,
	DammageTimeOut = 1 << 22,
	TutorialCompleted = 1 << 23
}

public enum MissionType
{
	Pickup,
	Score,
	Moves,
	Tutorial
}

public enum NewSegmentState
{
	Setup,
	LateSetup,
	Done
}

public enum Orientation
{
	Horizontal,
	Vertical
}

public enum PopupWaitingText
{
	ConnectingStore,
	PostingFacebook,
	PostingTwitter,
	ContactingFacebook,
	RetrievingFacebookHighScore
}

public enum Powerups
{
	DoubleScore,
	Magnet,
	Shield,
	JoyRide
}

public enum ProductID
{
	US_NG_SH_GemDoubler_01,
	US_NG_SH_SmallGemStash_01,
	US_NG_SH_BucketOfGems_01,
	US_NG_SH_CaseOfGems_01,
	US_NG_SH_CrateOfGems_01,
	SpaceCrate,
	US_NG_SH_LifePodsSmall_01,
	US_NG_SH_LifePodsMedium_01,
	US_NG_SH_LifePodsLarge_01
}

public enum ScreenAspectRatio
{
	AR3by4,
	AR2by3,
	AR9by16,
	AR9by15,
	AR10by16,
	Unsupported,
	AR3by5
}

public enum ShopState
{
	Upgrades,
	Shop,
	Gems
}

public enum SpaceCrate
{
	Game,
	Daily,
	Shop
}

public enum State
{
	MainMenu,
	Settings,
	Shop,
	GemShop,
	Continue,
	SpecialOffer,
	Briefing,
	Game,
	Paused,
	Countdown,
	MissionComplete,
	Reward,
	GameOver,
	Credits,
	Crash,
	Joyride,
	Comic,
	AppStartup,
	HighScore,
	Friends
}

public enum TutorialMessage
{
	SwipeRight,
	SwipeUp,
	SwipeLeft,
	SwipeDown,
	Tap,
	Done
}
