using UnityEngine;

/// <summary>
/// 
/// Static class containing game constants and its functions
/// </summary>
public static class GameContants
{
	public static bool isPrefInitialized = false;
	public static bool isLevelSelectionMenu = false;

	//store the level counter
	public static int levelFailCounter = 0;

	//game states that are used in game
	public enum GameStates {Pause, GamePlay}
	
	//scene name that are used in game
	public enum SceneNames {MainMenu, GamePlay, Loading}
	
	//store preference name that are used to store in PlayerPrefs...
	public enum PlayPrefNames {
		/// <summary>
		/// The preferences are saved under the member names (HUD and MainMenus); the values are not
		/// used as keys.
		/// </summary>
		UNLOCK_LEVEL = 0, UNLOCK_VEHICLE = 1000, COINS_IN_HAND = 2000};

	//store some playerprefences and game status
	public static int currentLevel = 0;
	/// <summary>
	/// Used by MyCycleController as a child index into mPlayers, so it must stay below the number
	/// of rider models under that transform.
	/// </summary>
	public static int currentHero = 0;
	/// <summary>
	/// Advanced by every opponent controller in Awake and never reset there, so each opponent picks
	/// a different rider model than the last.
	/// </summary>
	public static int opponentCounter = 0;
	public static int currentScene = (int)SceneNames.GamePlay;
	public static int currentGameState = (int)GameStates.GamePlay;
	public static int coinsInHand = 0;
	public static int vehicleControls = 0;
	public static int UnlockedLevel = 0;
	/// <summary>
	/// One flag per vehicle; only the first starts unlocked. The length must match vehiclePrices,
	/// which also has four entries.
	/// </summary>
	public static bool[] UnlockedVehiclesStatus = {true, false, false, false};
	
	public const int Total_Levels = 10;
	public const int Total_Characters = 5;
	public const int Default_Coins_In_Hand = 500;

	//store the objective needs before starting the level
	public static string[] objectivesText = {"Needs balancing, and reach at the finishing point!\n" +
		"Hint: No need to avoid trafic cones!",
		"Cross the hurdles with carefully and reach at the finishing point!",
		"Cross over the opponent with carefully and reach at the finishing point!",
		"Cross the hurdles with carefully and reach at the finishing point!",
		"Needs balancing, and reach at the finishing point!",
		"Cross over the opponent with carefully and reach at the finishing point!",
		"Cross the hurdles with carefully and reach at the finishing point!",
		"Needs balancing, and reach at the finishing point!",
		"Cross over the opponent with carefully and reach at the finishing point!",
		"Finally, you reach at the destination point!"};
		
	/// <summary>
	/// Display strings with thousands separators, not numbers; parse them before using them for any
	/// coin comparison.
	/// </summary>
	public static string[] vehiclePrices = {"0", "2,000", "2,500", "3,000"};

	public const string MoreGames = "https://play.google.com/store/apps/developer?id=Example+Game+Studio";
	/// <summary>
	/// A market scheme link, which opens the store app directly instead of a browser.
	/// </summary>
	public const string RateUS = "market://details?id=com.example.NinjaFinalRace";
	public const string PrivacyPolicy = "https://docs.google.com/document/d/PRIVACY_POLICY_DOCUMENT_ID/edit?usp=sharing";
	public const string rateUsText = "Do you want to rate us?";
}
