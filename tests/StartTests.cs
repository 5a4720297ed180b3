using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	// Job 1: the splash opens the Menu scene, Global loads the saved state, the instructions
	// show, and TAP TO CONTINUE opens the main menu.
	[Fact]
	public void Job01_StartLoadsSavedStateAndInstructionsLeadToMainMenu()
	{
		PlayerPrefs.SetInt("Lights", 42);
		PlayerPrefs.SetInt("CP2", 1);
		PlayerPrefs.SetInt("CI", 2);
		PlayerPrefs.SetInt("IsMusic", 0);
		StartGame();
		Assert.Contains("TAP TO CONTINUE", Screen);
		Assert.Equal(42, Global.lightCount);
		Assert.Equal(new[] { 1, 0, 1, 0, 0 }, Global.purchasedCharacters);
		Assert.Equal("Prefabs/Characters/Character2", Global.currentCharacter);
		Assert.False(AudioController.IsMusic);
		Assert.Equal(5, LevelController.MaxLevels);
		Tap("TAP TO CONTINUE");
		Assert.Contains("PLAY", Screen);
		Assert.DoesNotContain("TAP TO CONTINUE", Screen);
	}
}
