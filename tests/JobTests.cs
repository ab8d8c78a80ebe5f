/*
 * Drives the example through typed lines and checks the status line each returns, plus the console
 * log. The engine's state is static, so the constructor resets what the tests rely on before each
 * test: it gives the console a fresh log, empties the saved prefs, clears the level-completed flag
 * and loads the menu. Run feeds lines in order and keeps only the last status, and Count tallies
 * log lines such as ad prints.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The jobs as typed lines to the example; one class, as the stand-ins' state is static.
public class JobTests {

	StringWriter log = new StringWriter ();

	public JobTests () {
		Console.SetOut (log);
		PlayerPrefs.DeleteAll ();
		GamePlayDesign.isLevelCompleted = false;
		Game.Load (0);
	}

	string Run (params string[] lines) {
		string status = null;
		foreach (var line in lines) status = Game.Run (line);
		return status;
	}

	int Count (string text) {
		// Splitting on the text gives one more piece than there are occurrences, so "ad: x ad: x"
		// gives 3 pieces and a count of 2.
		return log.ToString ().Split (text).Length - 1;
	}

	[Fact]
	public void MusicFlipsAndBothScenesApplyIt () {
		// The first press turns music off, saves 1 and pauses audio. The second press undoes all
		// three.
		Assert.Contains ("(off) music=1 levels=0 audio=off", Run ("ButtonsArg music"));
		Assert.Contains ("(on) music=0 levels=0 audio=on", Run ("ButtonsArg music"));
		PlayerPrefs.SetInt ("music", 1);
		// The gameplay scene applies the saved setting on load, so audio starts paused.
		Game.Load (1);
		Assert.True (AudioListener.pause);
	}

	[Fact]
	public void BackMovesOneStepAPressAndNothingWithNoPanel () {
		Assert.Contains ("ui=LevelsSelectionPanel", Run ("ButtonsArg play"));
		Assert.Contains ("ui=MainMenuPanel", Run ("ButtonsArg back"));
		// The trailing space means QuitPanel is the only visible object.
		Assert.Contains ("ui=QuitPanel ", Run ("key Escape"));
		Assert.Contains ("ui=MainMenuPanel", Run ("ButtonsArg back", "ButtonsArg rateUs"));
		Assert.Contains ("open https://example.com/rate-us", log.ToString ());
		// Child 0 of the canvas is MainMenuPanel, so after this no panel shows and back has
		// nothing to leave.
		Game.canvas.GetChild (0).gameObject.SetActive (false);
		Assert.Contains ("ui= ", Run ("ButtonsArg back"));
		Assert.Equal (3, Count ("ad: interstitial"));
	}

	[Fact]
	public void QuitEndsTheExample () {
		// Main stops after the quit line because hasQuit is checked before the next read, so play
		// never opens the level panel.
		Console.SetIn (new StringReader ("ButtonsArg quit\nButtonsArg play\n"));
		Game.Main ();
		Assert.Contains ("quit", log.ToString ());
		Assert.DoesNotContain ("LevelsSelectionPanel", log.ToString ());
	}

	[Fact]
	public void UnlockedLevelsFollowProgressAndBackAsksForTheSceneBefore () {
		PlayerPrefs.SetInt ("levels", 2);
		Game.Load (0);
		// With two levels saved, three buttons are unlocked. In the menu scene, back requests
		// index -1, which LoadLevel rejects and prints.
		Assert.Contains ("unlocked=3", Run ("back"));
		Assert.Contains ("no scene -1 in the build", log.ToString ());
	}

	[Fact]
	public void PickedLevelSpawnsWithItsFuelAndNoInstructions () {
		// "wait 0.02" is exactly one frame.
		var status = Run ("Fuel 40", "LevelSelect 2", "wait 0.02");
		Assert.Equal (1, Count ("ad: interstitial"));
		// ControlsButton being last before " music" means no instruction panel opens on level 2.
		Assert.Contains ("ControlsButton music", status);
		// The needle angle equals the fuel set, and Car2 stands at spawn point 2.
		Assert.Contains ("needle=40.0 steer=buttons car=Car2@6,0,0 ", status);
		Assert.Equal (SleepTimeout.NeverSleep, Screen.sleepTimeout);
	}

	[Fact]
	public void FirstLevelInstructionsTakeTwoOks () {
		Assert.Contains ("Text(\"Drive into the Car Wash\"),Ok,Icons,Icon1 ", Run ("Fuel 50", "LevelSelect 1"));
		Assert.Contains ("Text(\"Start the Engine\"),Ok,Icons,Icon2 ", Run ("ButtonsControl ok"));
		Assert.DoesNotContain ("Instruction", Run ("ButtonsControl ok"));
	}

	[Fact]
	public void EmptyTankFailsOnceAfterAboutSixSeconds () {
		// 5.9 seconds is 295 frames with the HUD still alone. Another 0.2 seconds passes the
		// six-second mark, and seven more seconds show the fail ad is still counted only once.
		Assert.Contains ("ui=HUD", Run ("Fuel 110", "LevelSelect 2", "wait 5.9"));
		Assert.Contains ("ui=FailPanel ", Run ("wait 0.2", "wait 7"));
		Assert.Equal (1, Count ("ad: HeyzappUnityAndAdmob"));
	}

	[Fact]
	public void PauseHoldsPlayAndTheFailTimerUntilResume () {
		// At timeScale 0.0001, ten seconds of frames move game time by only 500 × 0.02 × 0.0001 =
		// 0.001, so the fail timer stands still.
		Assert.Contains ("ui=PausePanel music=0 levels=0 audio=on time=0.0001 ", Run ("Fuel 110", "LevelSelect 2", "wait 3", "ButtonsControl pause", "wait 10"));
		Assert.Equal (1, Count ("ad: UnityAdmobHeyzap"));
		// Three seconds before the pause plus 2.5 after it is 5.5 seconds, still short of failing.
		// One more second fails the level.
		Assert.Contains ("ui=HUD", Run ("ButtonsControl resume", "wait 2.5"));
		Assert.Contains ("ui=FailPanel ", Run ("wait 1"));
	}

	[Fact]
	public void RefillEasesToFullOnlyWhenNotFull () {
		Assert.Contains ("FuelRefill", Run ("Fuel 0", "LevelSelect 2", "ButtonsControl fuelRefil"));
		// After 5.5 seconds the tank reads full, so no FuelRefill object appears between
		// FuelNeedle and Controls.
		Assert.Contains ("ui=HUD,FuelNeedle,Controls", Run ("ButtonsControl home", "Fuel 110", "LevelSelect 2", "wait 5.5", "ButtonsControl fuelRefil"));
		Assert.Matches ("=HUD.*fuel=0.0 ", Run ("wait 4.7"));
	}

	[Fact]
	public void HomeRetryAndNextRestoreTimeAndLoadTheirScene () {
		Assert.Contains ("scene=1 ui=HUD", Run ("Fuel 50", "LevelSelect 2", "ButtonsControl pause", "ButtonsControl retry"));
		Assert.Contains ("scene=0 ui=MainMenuPanel", Run ("ButtonsControl pause", "ButtonsControl home"));
		Assert.Contains ("scene=0 ui=LevelsSelectionPanel", Run ("LevelSelect 2", "ButtonsControl pause", "ButtonsControl next"));
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void ControlsSetSteeringAndClick () {
		// The Controls animator's last trigger shows in brackets.
		Assert.Contains ("Controls[click]", Run ("Fuel 50", "LevelSelect 2", "ButtonsControl controls"));
		Assert.Contains ("steer=wheel", Run ("ButtonsControl steer"));
		Assert.Contains ("steer=tilt", Run ("ButtonsControl tilt"));
		Assert.Contains ("steer=buttons", Run ("ButtonsControl buttons"));
	}

	[Fact]
	public void CarWashRollsOverTheCarAndCompletesTheLevel () {
		Assert.Contains ("wash=sideRoller,upRoller ", Run ("Fuel 50", "LevelSelect 1", "ButtonsControl carWashToken"));
		// The car is placed in the wash bay under the roller, and the roller settles above it.
		Assert.Contains ("roller=0.00,1.35,20.00", Run ("move 0 0 20", "wait 5"));
		var status = Run ("ButtonsControl carWashExit", "wait 1.5");
		// Completing level 1 saves progress 1 and shows CompletePanel after the last instruction
		// icon.
		Assert.Contains ("Icon1,CompletePanel music=0 levels=1 ", status);
		Assert.Contains ("wash=barrier ", status);
		Assert.Equal (1, Count ("ad: UnityAdmobHeyzap"));
		// Five seconds after the exit, the roller is back at its starting height.
		Assert.Contains ("roller=0.00,4.00,20.00", Run ("wait 5"));
		Assert.Contains ("levels=1 audio=on time=1 unlocked=2", Run ("ButtonsControl next"));
	}

	[Fact]
	public void ProgressIsNeverLoweredAndLevelElevenNeverWrites () {
		PlayerPrefs.SetInt ("levels", 5);
		// Completing level 3 leaves the saved 5 in place.
		Assert.Contains ("ui=CompletePanel music=0 levels=5 ", Run ("Fuel 110", "LevelSelect 3", "wait 5.5", "ButtonsControl carWashExit", "wait 1.5"));
		PlayerPrefs.SetInt ("levels", 10);
		// Completing level 11 leaves the saved 10 unchanged.
		Assert.Contains ("ui=CompletePanel music=0 levels=10 ", Run ("ButtonsControl home", "LevelSelect 11", "ButtonsControl carWashExit", "wait 7"));
	}
}
