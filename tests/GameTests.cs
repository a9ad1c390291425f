/*
 * Plays the game end to end by sending text commands, then checks the scene and the console. Each
 * test resets saved progress and the static game fields, starts the example, and sends lines to
 * Example.Run. Those lines are button handler names, "key Escape", "wait N" or "Object.Method
 * target". Results are read in two ways: by finding objects by name, and from the console text
 * that the game and engine print. Printed both returns and clears the captured text, so each
 * assertion sees only what happened since the last read. Open, Race and Finish build on each other
 * to reach deeper points in the game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test opens the example's scenes and types its commands, as a player does.</summary>
public class GameTests
{
	/// <summary>
	/// Collects all console output once Open redirects Console to it; Printed and Interstitials
	/// read it and empty it.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	/// <summary>
	/// A static constructor runs once before the first test instance is created, so the variable is
	/// set before any test body runs.
	/// </summary>
	static GameTests()
	{
		// Saved progress goes to a folder of the tests' own, not the user's.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-tests"));
	}

	/// <summary>Starts the game as a player whose saved progress has unlocked the given level.</summary>
	void Open(int unlockedLevel = 0)
	{
		// Clearing first keeps one test's saved level and coins from reaching the next.
		PlayerPrefs.DeleteAll();
		// A level of 0 leaves the key absent rather than storing 0.
		if (unlockedLevel > 0) PlayerPrefs.SetInt("UNLOCK_LEVEL", unlockedLevel);
		// These are static fields, so they keep their values between tests in the same process
		// unless reset here.
		GameContants.isPrefInitialized = false;
		GameContants.currentHero = 0;
		// Redirecting before Start lets the start-up text, such as "CL:0" and the menu music line,
		// reach the buffer.
		Console.SetOut(output);
		Example.Start();
	}

	static void Run(params string[] lines)
	{
		// Lines run in order, so the durations of successive "wait" commands add up.
		foreach (string line in lines) Example.Run(line);
	}

	/// <summary>What was printed since the last call.</summary>
	string Printed()
	{
		string printed = output.ToString();
		// Clearing makes the next call return only newer text; tests call Printed and discard the
		// result to drop earlier output.
		output.GetStringBuilder().Clear();
		return printed;
	}

	/// <summary>
	/// Tests read a null result as "not shown", for example after a menu or dialog is closed.
	/// </summary>
	static GameObject Shown(string name)
	{
		return GameObject.Find(name);
	}

	static HUD Hud()
	{
		// Takes the first HUD, which relies on the level scene holding a single one.
		return GameObject.FindObjectsOfType<HUD>()[0];
	}

	/// <summary>Opens the race at the level, past the objective's lead-in and the start of the cut scene.</summary>
	void Race(int level, int unlockedLevel = 9)
	{
		// The default unlock of 9 makes every level index used here playable.
		Open(unlockedLevel);
		// "wait 4" goes past the point where the cut-scene skip button appears, which is between
		// 2.9 and 3.2 seconds.
		Run("PlayGame", "ModeSelection 1", "PlayLevel " + level, "wait 4");
	}

	/// <summary>Races the level and reaches the finish line first, until the complete dialog shows.</summary>
	void Finish(int level, int unlockedLevel)
	{
		Race(level, unlockedLevel);
		// The complete dialog appears later than 1.9 seconds and by 3.4 seconds after the finish,
		// so 3.5 seconds is enough.
		Run("HideObjectiveDialog", "FinishLine.OnTriggerEnter PlayerBike", "wait 3.5");
	}

	int Interstitials()
	{
		// Reading through Printed also clears the buffer, so two calls never count the same line.
		return Printed().Split('\n').Count(line => line.Contains("interstitial"));
	}

	[Fact]
	public void MainMenuOpensWithSavedProgress()
	{
		Open();
		// With nothing saved, the menu prints level 0 and coins start at 500.
		Assert.Contains("CL:0", Printed());
		Assert.Equal(500, GameContants.coinsInHand);

		// A second Open in the same test starts over with level 2 saved.
		Open(2);
		Assert.Contains("CL:2", Printed());
		// Walks fixed child paths of the level buttons and expects different flags for the entries
		// at indices 1, 2 and 3 once level 2 is unlocked.
		Transform levels = GameObject.FindObjectsOfType<MainMenus>()[0].levels;
		Assert.True(levels.GetChild(1).GetChild(1).GetChild(2).GetChild(0).gameObject.activeSelf);
		Assert.False(levels.GetChild(1).GetChild(2).gameObject.activeSelf);
		Assert.False(levels.GetChild(2).GetChild(1).GetChild(0).GetChild(0).gameObject.activeSelf);
		Assert.False(levels.GetChild(2).GetChild(2).gameObject.activeSelf);
		Assert.True(levels.GetChild(3).GetChild(2).gameObject.activeSelf);
	}

	[Fact]
	public void MenuNavigationStepsBackOneMenuAndQuitsFromTheMainMenu()
	{
		Open();
		Run("PlayGame");
		Assert.NotNull(Shown("ModeSelection"));
		Assert.Null(Shown("MainMenu"));
		// Mode 0 leaves the mode screen in place, and only mode 1 moves on to level selection.
		Run("ModeSelection 0");
		Assert.NotNull(Shown("ModeSelection"));
		Run("ModeSelection 1");
		Assert.NotNull(Shown("LevelSelection"));
		Assert.Null(Shown("ModeSelection"));
		Run("key Escape");
		Assert.NotNull(Shown("ModeSelection"));
		Assert.Null(Shown("LevelSelection"));
		Run("ExistGame");
		Assert.NotNull(Shown("MainMenu"));
		// Escape steps back one menu at a time, and it prints "Quit" only when pressed on the main
		// menu.
		Assert.DoesNotContain("Quit", Printed());
		Run("key Escape");
		Assert.Contains("Quit", Printed());
	}

	[Fact]
	public void TheChosenHeroRidesWithItsTintBikeAndPedal()
	{
		Open();
		Run("CharacterSelection 2", "PlayGame", "ModeSelection 1", "PlayLevel 0", "wait 0.1");
		BicycleCode bike = Shown("PlayerBike").GetComponent<BicycleCode>();
		Transform riders = bike.transform.GetChild(0);
		// Hero 2 turns on only rider 2 of the five, and the bike's vehicle index and stunt pedal
		// follow that rider.
		Assert.Equal(new[] { false, false, true, false, false }, Enumerable.Range(0, 5).Select(i => riders.GetChild(i).gameObject.activeSelf));
		Assert.Equal(2, bike.currentVehicle);
		Assert.Same(riders.GetChild(2).GetChild(1).gameObject, bike.stuntPedal);
		Color tint = Hud().userControls[0].transform.GetChild(0).GetComponent<Image>().color;
		// Hero 2's control tint is pure blue.
		Assert.Equal((0f, 0f, 1f), (tint.r, tint.g, tint.b));
		foreach (string opponent in new[] { "Opponent1", "Opponent2" })
			Assert.False(Shown(opponent).transform.GetChild(1).GetChild(2).gameObject.activeSelf);
	}

	[Fact]
	public void PlayLevelLoadsAnUnlockedLevelAndIgnoresALockedOne()
	{
		Open(1);
		Run("PlayGame", "ModeSelection 1", "PlayLevel 2", "wait 0.1");
		// Level 2 is locked when only 1 is unlocked, so nothing loads and the level selection
		// stays.
		Assert.DoesNotContain("Scene 2 loaded", Printed());
		Assert.NotNull(Shown("LevelSelection"));
		Run("PlayLevel 1", "wait 0.1");
		// An unlocked level loads build index 2 first and then index 1, in that order.
		Assert.Contains("Scene 2 loaded" + Environment.NewLine + "Scene 1 loaded", Printed());
		Assert.NotNull(Shown("Level1(Clone)"));
	}

	[Fact]
	public void TheLoadingScreenBlinksAndAsksForAnAdEachTime()
	{
		Open();
		Run("PlayGame", "ModeSelection 1", "PlayLevel 0");
		Printed();
		// Stepping single frames shows the loading text off after one frame and the loading screen
		// gone after the next.
		Engine.Frame();
		Assert.False(Shown("LoadingText").GetComponent<Text>().enabled);
		Engine.Frame();
		Assert.Null(Shown("Loading"));
		Assert.NotNull(Shown("HUD"));
		Run("gameRestart", "wait 0.1", "gameRestart", "wait 0.1");
		// Exactly one interstitial line is printed across the two restarts.
		Assert.Equal(1, Interstitials());
	}

	[Fact]
	public void TheBikeStandsAtTheLevelsSpawnPointInTheLevelsLayout()
	{
		Open(9);
		Run("PlayGame", "ModeSelection 1", "PlayLevel 4", "wait 0.1");
		Transform bike = Shown("PlayerBike").transform;
		// Level 4 places the bike at z 400, turned 40 degrees about the vertical axis.
		Assert.Equal(new Vector3(0, 0, 400), bike.position);
		Assert.Equal(new Vector3(0, 40, 0), bike.localEulerAngles);
		Assert.NotNull(Shown("Level4(Clone)"));
		// The part positions are sorted because the order in which they are found is not fixed.
		Assert.Equal(new[] { 0f, 300f, 600f }, Enumerable.Range(0, 3).Select(i => Shown("Part" + i).transform.position.z).OrderBy(z => z));
	}

	[Fact]
	public void ACutSceneTypesItsCaptionsAndSkipShowsTheObjective()
	{
		Open(9);
		Run("PlayGame", "ModeSelection 1", "PlayLevel 1", "wait 2.9");
		Assert.Null(Shown("CutSceneSkip"));
		Run("wait 0.3");
		Assert.NotNull(Shown("CutSceneSkip"));
		Animator animator = Shown("CutScene").GetComponent<Animator>();
		Assert.True(animator.enabled && animator.GetBool("isLevel1"));
		Assert.Null(Shown("Controls"));
		Run("showNextCutSceneText 3", "wait 1.26");
		string caption = Shown("Caption").GetComponent<Text>().text;
		// After 1.26 seconds of typing, only part of the caption shows, between 2 and 10
		// characters.
		Assert.InRange(caption.Length, 2, 10);
		// The argument order makes this check that the full sentence starts with the shown
		// caption, so the caption must be a prefix of it.
		Assert.StartsWith(caption, "The castle gate will be unlocked from inside.");
		Assert.Contains("Sound TypingTick", Printed());
		Run("SkipCutScene", "wait 1");
		Assert.Null(Shown("CutScene"));
		Assert.NotNull(Shown("ObjectiveDialog"));
		Assert.Contains("Playing RaceMusic", Printed());
	}

	[Fact]
	public void ALevelWithoutACutSceneShowsTheObjectiveAtOnce()
	{
		Open();
		Run("PlayGame", "ModeSelection 1", "PlayLevel 0", "wait 2.9");
		Printed();
		Run("wait 0.3");
		Assert.Contains("Playing RaceMusic", Printed());
		Assert.NotNull(Shown("ObjectiveDialog"));
		Assert.False(Shown("CutScene").GetComponent<Animator>().enabled);
	}

	[Fact]
	public void TheObjectiveThenTheCountdownStartTheOpponents()
	{
		Race(0);
		Assert.StartsWith("Needs balancing", Shown("ObjectiveText").GetComponent<Text>().text);
		Run("HideObjectiveDialog", "wait 5.25");
		Assert.Null(Shown("ObjectiveDialog"));
		// The countdown prints 3, 2, 1 and Go! within 5.25 seconds, while the opponents are still
		// held.
		Assert.Contains(string.Join(Environment.NewLine, "CounterText: 3", "CounterText: 2", "CounterText: 1", "CounterText: Go!"), Printed());
		Assert.False(Shown("Opponent1").GetComponent<SWS.splineMove>().enabled);
		Run("wait 1.5");
		Assert.Null(Shown("StartCounterDialog"));
		// Opponents start moving only after a further 1.5 seconds, when the counter dialog is
		// gone.
		Assert.True(Shown("Opponent1").GetComponent<SWS.splineMove>().enabled);
		Assert.True(Shown("Opponent2").transform.position.z > 0);
	}

	[Fact]
	public void RidingControlsDriveTheBike()
	{
		Race(0);
		Run("HideObjectiveDialog", "AccelerationDown 1", "wait 1");
		MyCycleController bike = Hud().GetComponent<MyCycleController>();
		Assert.True(bike.speed > 4);
		Run("AccelerationUp", "OnlyBrakePressed", "BrakeUp", "BrakeDown", "wait 1");
		// Braking from a standstill drives the bike backwards and sets reverse.
		Assert.True(bike.speed < 0 && bike.reverse);
		Run("BrakeUp", "LeftDown -1");
		Assert.False(bike.reverse);
		Assert.Equal(-1, bike.Horizontal);
		Run("LeftUp", "RightDown 1", "StuntBackFlip360");
		Assert.Equal(1, bike.Horizontal);
		Assert.True(bike.isStuntBackFlip360);
		Run("ResetDown ResetButton", "wait 1.9");
		Image reset = Shown("ResetButton").GetComponent<Image>();
		// After the reset press, the button ignores touches for more than 1.9 seconds and is back
		// by 2.1 seconds.
		Assert.False(reset.raycastTarget);
		Assert.True(bike.restartBike);
		Run("wait 0.2");
		Assert.True(reset.raycastTarget);
		Assert.False(bike.restartBike);
	}

	[Fact]
	public void PauseStopsTimeAndResumeRestoresIt()
	{
		Race(0);
		Run("HideObjectiveDialog", "showLevelPausedDialogWithDelay 0", "wait 0.1");
		Assert.NotNull(Shown("PausedDialog"));
		Assert.Null(Shown("Controls"));
		// Pausing sets a small nonzero time scale rather than 0.
		Assert.Equal(0.001f, Time.timeScale);
		Run("gameResumed");
		Assert.Null(Shown("PausedDialog"));
		Assert.NotNull(Shown("Controls"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheFirstClearOfTheFurthestLevelUnlocksTheNextAndPays()
	{
		Race(0, 0);
		Run("HideObjectiveDialog", "FinishLine.OnTriggerEnter PlayerBike");
		Assert.NotNull(Shown("Effects"));
		Run("wait 1.9");
		Assert.Null(Shown("CompleteDialog"));
		Run("wait 1.5");
		Assert.NotNull(Shown("CompleteDialog"));
		Assert.Null(Shown("Effects"));
		Assert.Null(Shown("RateUsDialog"));
		Assert.Contains("Sound Complete", Printed());
		// Clearing level 0 with nothing saved raises the unlock to 1 and the coins from 500 to
		// 1000.
		Assert.Equal(1, PlayerPrefs.GetInt("UNLOCK_LEVEL", 0));
		Assert.Equal(1000, PlayerPrefs.GetInt("COINS_IN_HAND", 0));
	}

	[Fact]
	public void AReplayOrAClearOfLevelNinePaysNothingAndLevelTwoAsksForARating()
	{
		Finish(2, 9);
		// Replaying level 2 with 9 unlocked asks for a rating but pays nothing.
		Assert.Equal("Do you want to rate us?", Shown("RateUsText").GetComponent<Text>().text);
		Assert.Equal((9, 500), (GameContants.UnlockedLevel, GameContants.coinsInHand));
		Finish(9, 9);
		Assert.NotNull(Shown("CompleteDialog"));
		Assert.Null(Shown("RateUsDialog"));
		Assert.Equal((9, 500), (GameContants.UnlockedLevel, GameContants.coinsInHand));
	}

	[Fact]
	public void AnOpponentFirstOrACrashFailsTheLevelOnce()
	{
		Race(0);
		Run("HideObjectiveDialog", "FinishLine.OnTriggerEnter Opponent1", "wait 3.5");
		Assert.NotNull(Shown("FailedDialog"));
		Assert.Null(Shown("CompleteDialog"));
		Race(0);
		Printed();
		Run("HideObjectiveDialog", "PlayerBike.Fall", "wait 2");
		Assert.NotNull(Shown("FailedDialog"));
		// The crash prints "Sound Fail" exactly once.
		Assert.Single(Printed().Split('\n'), line => line.StartsWith("Sound Fail"));
	}

	[Fact]
	public void OnceDecidedASecondArrivalOrACrashChangesNothing()
	{
		Finish(0, 0);
		// Once the level is won, a later arrival and a crash neither replay the effects nor show
		// the failed dialog.
		Run("FinishLine.OnTriggerEnter Opponent1");
		Assert.Null(Shown("Effects"));
		Run("PlayerBike.Fall", "wait 3");
		Assert.Null(Shown("FailedDialog"));
		Assert.NotNull(Shown("CompleteDialog"));
	}

	[Fact]
	public void AfterALevelRestartGoesHomeOrToTheNextLevel()
	{
		Finish(2, 9);
		Run("RateUs RateUsDialog");
		Assert.Null(Shown("RateUsDialog"));
		Assert.Contains("Open URL market://details?id=com.example.NinjaFinalRace", Printed());
		Run("CloseCurrentDialog CompleteDialog", "ToggleCameraState");
		Assert.Null(Shown("CompleteDialog"));
		Assert.Contains("Sound Click", Printed());
		Run("gameRestart", "wait 0.1");
		Assert.NotNull(Shown("Level2(Clone)"));
		Run("showHomeScreen", "wait 0.1");
		Assert.NotNull(Shown("MainMenu"));
		// After returning home, these commands end on the level selection.
		Run("PlayLevel 3", "wait 0.1", "showNextLevel", "wait 0.1");
		Assert.NotNull(Shown("LevelSelection"));
	}

	[Fact]
	public void NextWhileSkipShowsGivesTheCompleteDialogInsteadOfLeaving()
	{
		Finish(0, 0);
		Run("CloseCurrentDialog CompleteDialog");
		// Forcing the skip button on changes what "showNextLevel" does.
		Hud().skipBtn.SetActive(true);
		Printed();
		Run("showNextLevel", "wait 0.5");
		Assert.NotNull(Shown("CompleteDialog"));
		Assert.False(Hud().skipBtn.activeSelf);
		// No scene load is printed, so the game stays in the level.
		Assert.DoesNotContain("Scene 2 loaded", Printed());
	}

	[Fact]
	public void TheMenuLinksOpenTheirAddresses()
	{
		Open();
		Run("MoreGames", "PrivacyPolicy", "RateUs");
		string printed = Printed();
		Assert.Contains("Open URL https://play.google.com/store/apps/developer?id=Example+Developer", printed);
		Assert.Contains("Open URL https://privacy.example/ninja-final-race", printed);
		Assert.Contains("Open URL market://details?id=com.example.NinjaFinalRace", printed);
	}

	[Fact]
	public void ADialogSlidesInFromAnEdgeAndOut()
	{
		Open();
		Run("PlayGame", "ModeSelection 1", "PlayLevel 0", "wait 0.1");
		// The dialog appears on a later frame, so frames are stepped until it shows, up to 100 of
		// them.
		for (int frame = 0; frame < 100 && Shown("ObjectiveDialog") == null; frame++) Engine.Frame();
		Vector3 start = Shown("ObjectiveDialog").transform.position;
		// It starts on a screen edge.
		Assert.True(start.x == 0 || start.x == Screen.width || start.y == 0 || start.y == Screen.height);
		Run("wait 2.1");
		// It rests at the screen centre after 2.1 seconds.
		Assert.Equal(new Vector3(Screen.width / 2, Screen.height / 2, 0), Shown("ObjectiveDialog").transform.position);
		Run("ObjectiveDialog.exitAnimation", "wait 1.3");
		GameObject dialog = Hud().levelObjectiveDialog;
		Assert.False(dialog.activeSelf);
		// On exit it ends two screen sizes off-centre along one axis and is deactivated.
		Assert.True(Math.Abs(dialog.transform.position.x) == 2 * Screen.width || Math.Abs(dialog.transform.position.y) == 2 * Screen.height);
	}

	[Fact]
	public void TheDeerGoesToItsDestinationAndStopsWhenDead()
	{
		Race(0);
		Transform deer = Shown("Deer").transform;
		Animator animator = deer.GetComponent<Animator>();
		Run("startRunning", "wait 1", "showDeath");
		Vector3 fallen = deer.position;
		Run("wait 1");
		// A dead deer stays where it fell.
		Assert.Equal(fallen, deer.position);
		Assert.True(animator.GetBool("isDeath"));
		Run("startWalking", "wait 8");
		// Eight seconds of walking bring it within 2 units of its destination, where it goes idle.
		Assert.InRange(Vector3.Distance(deer.position, Shown("DeerDestination").transform.position), 0f, 2f);
		Assert.True(animator.GetBool("isIdle") && !animator.GetBool("isWalk"));
	}

	[Fact]
	public void EachScreenPlaysItsMusicAndButtonsClick()
	{
		Open(1);
		Assert.Contains("Playing MenuMusic on a loop", Printed());
		Run("PlayGame");
		Assert.Contains("Sound Click", Printed());
		Run("ModeSelection 1", "PlayLevel 1", "wait 0.1");
		string printed = Printed();
		Assert.Contains("Playing RaceMusic on a loop", printed);
		Assert.Contains("Playing CutSceneMusic on a loop", printed);
	}

	[Fact]
	public void EveryThirdAdRequestShowsAnInterstitial()
	{
		Open();
		Printed();
		for (int i = 0; i < 3; i++) Run("PlayGame", "key Escape");
		// Three round trips from the main menu and back print exactly one interstitial line.
		Assert.Equal(1, Interstitials());
	}
}
