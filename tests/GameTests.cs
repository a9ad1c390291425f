using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test opens the example's scenes and types its commands, as a player does.</summary>
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	static GameTests()
	{
		// Saved progress goes to a folder of the tests' own, not the user's.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "game-tests"));
	}

	/// <summary>Starts the game as a player whose saved progress has unlocked the given level.</summary>
	void Open(int unlockedLevel = 0)
	{
		PlayerPrefs.DeleteAll();
		if (unlockedLevel > 0) PlayerPrefs.SetInt("UNLOCK_LEVEL", unlockedLevel);
		GameContants.isPrefInitialized = false;
		GameContants.currentHero = 0;
		Console.SetOut(output);
		Example.Start();
	}

	static void Run(params string[] lines)
	{
		foreach (string line in lines) Example.Run(line);
	}

	/// <summary>What was printed since the last call.</summary>
	string Printed()
	{
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}

	static GameObject Shown(string name)
	{
		return GameObject.Find(name);
	}

	[Fact]
	public void MainMenuOpensWithSavedProgress()
	{
		Open();
		Assert.Contains("CL:0", Printed());
		Assert.Equal(500, GameContants.coinsInHand);

		Open(2);
		Assert.Contains("CL:2", Printed());
		Transform levels = GameObject.FindObjectsOfType<MainMenus>()[0].levels;
		Assert.True(levels.GetChild(1).GetChild(1).GetChild(2).GetChild(0).gameObject.activeSelf);
		Assert.False(levels.GetChild(1).GetChild(2).gameObject.activeSelf);
		Assert.False(levels.GetChild(2).GetChild(1).GetChild(0).GetChild(0).gameObject.activeSelf);
		Assert.False(levels.GetChild(2).GetChild(2).gameObject.activeSelf);
		Assert.True(levels.GetChild(3).GetChild(2).gameObject.activeSelf);
	}
}
