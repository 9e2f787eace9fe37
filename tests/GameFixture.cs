using System;
using System.IO;
using Rewired;
using UnityEngine;

// Starts the game as host/ does (its scene root with AppMain, frames of 1/60 s, the placeholder rooms),
// on a fresh engine stand-in and an empty save folder.
public static class GameFixture
{
	public static void Boot()
	{
		// Each Boot gets its own save folder, so no test reads another test's saves. Restart
		// leaves the variable as it is, so whatever a test saved survives a Restart.
		Environment.SetEnvironmentVariable("DS_DATA_PATH", Path.Combine(Path.GetTempPath(), "ds-tests", Guid.NewGuid().ToString()));
		Restart();
	}

	// a new start on the same save folder
	public static void Restart()
	{
		StandIn.Reset();
		ReInput.Reset();
		MGAtlasLoader.clearExistingData();
		DSAssets.isInitialised = false;
		Program.boot();
		Program.runFrames(1);
	}

	public static void Frames(int n)
	{
		Program.runFrames(n);
	}

	public static void Press(int player, string action)
	{
		// The button is held for exactly one frame and then released, so the game sees a single
		// press.
		ReInput.players.GetPlayer(player).SetButton(action, true);
		Program.runFrames(1);
		ReInput.players.GetPlayer(player).SetButton(action, false);
	}

	public static void Key(KeyCode key)
	{
		Input.SetKey(key, true);
		Program.runFrames(1);
		Input.SetKey(key, false);
	}

	public static MGUIScreenBase Screen
	{
		get { return UI_MenuSystem.instance.getCurrentScreen(); }
	}
}
