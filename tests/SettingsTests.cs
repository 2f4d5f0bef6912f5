/*
 * Checks the settings menu: the hold-to-open timer, backing out of nested canvases, the fading
 * settings button, every slider and toggle, the info screens, restoring defaults, and saving to
 * PlayerPrefs across a scene reload and a second boot. Controls are found by name through
 * Play.Find, and Menu looks the menu up on every access, so it finds the new one after a reload.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
	private static SettingsMenu Menu { get { return Play.Find<SettingsMenu>("SettingsMenuUI"); } }

	/// <summary>
	/// Fails the test if the mixer has no parameter of that name.
	/// </summary>
	private static float Mixer(string name)
	{
		Assert.True(Menu.MyAudioMixer.GetFloat(name, out float value));
		return value;
	}

	[Fact]
	public void HoldingTheButtonOpensTheMenuTurnedForTheScreenAndReleasingEarlyFadesTheTimer()
	{
		Play.Boot();
		Play.Run("frames 5", "hold", "frames 5");
		Canvas timer = Play.Find<Canvas>("SettingsTimerCanvas");
		Image fill = Play.Find<Image>("SettingsTimerImage");
		Assert.True(timer.enabled);
		// After five held frames the fill is a quarter to 0.4 along; releasing then fades the
		// timer out without opening the menu.
		Assert.InRange(fill.fillAmount, 0.25f, 0.4f);
		Play.Run("release", "frames 2");
		Assert.True(timer.enabled);
		Assert.InRange(fill.color.a, 0.1f, 0.9f);
		Play.Run("frames 4");
		Assert.False(timer.enabled);
		Assert.False(Menu.UICanvas.enabled);

		// In LandscapeLeft sixteen held frames open the menu, with the audio panel at 600 along x
		// and its up along +x.
		Play.Run("tilt LandscapeLeft", "frames 4", "hold", "frames 16");
		Assert.True(Menu.UICanvas.enabled);
		RectTransform panel = Play.Find<RectTransform>("AudioPanel");
		Assert.Equal(600f, panel.anchoredPosition.x, 3);
		Assert.Equal(0f, panel.anchoredPosition.y, 3);
		Assert.Equal(1f, panel.TransformDirection(Vector3.up).x, 3);
	}

	[Fact]
	public void TheButtonOrEscapeBacksOutOneLayerAndEscapeWithNothingOpenExits()
	{
		Play.Boot();
		Play.Run("frames 5", "hold", "frames 16", "release", "click DefaultsConfirmButton");
		Assert.True(Play.Find<Canvas>("DefaultsConfirmCanvas").enabled);
		Assert.False(Menu.UICanvas.enabled);
		Play.Run("key Escape", "frames 1");
		Assert.False(Play.Find<Canvas>("DefaultsConfirmCanvas").enabled);
		Assert.True(Menu.UICanvas.enabled);
		// Holding the button while an info canvas is open closes that canvas and returns to the
		// menu.
		Play.Run("click CreditsInfoButton", "hold", "frames 1");
		Assert.False(Play.Find<Canvas>("CreditsInfoCanvas").enabled);
		Assert.True(Menu.UICanvas.enabled);
		Play.Run("release", "key Escape", "frames 2");
		Assert.False(Menu.UICanvas.enabled);
		Assert.True(PlayerLoop.running);
		// Escape with nothing open stops the player loop; the Escape before only closed the menu.
		Play.Run("key Escape", "frames 1");
		Assert.False(PlayerLoop.running);
	}

	[Fact]
	public void TheSettingsButtonDimsWithoutTouchesAndComesBackAtTheNext()
	{
		Play.Boot();
		Image button = Play.Find<Image>("SettingsButton");
		// Untouched, the button holds alpha 0.8 for 49 frames, is part faded by 54 and clear by
		// 64; one touch restores 0.8 at once.
		Play.Run("frames 49");
		Assert.Equal(0.8f, button.color.a, 3);
		Play.Run("frames 5");
		Assert.InRange(button.color.a, 0.01f, 0.7f);
		Play.Run("frames 10");
		Assert.Equal(0f, button.color.a);
		Play.Run("touch 0 500 500", "frames 1");
		Assert.Equal(0.8f, button.color.a, 3);
	}

	[Fact]
	public void SlidersTogglesAndInfoScreensChangeTheSettingsAndDefaultsRevertThem()
	{
		Play.Boot();
		Play.Run("frames 1", "slider MainVolumeSlider -40", "slider BubblesVolumeSlider -15", "toggle VibratorToggle on",
			"slider NumFishSlider 4", "slider QualityLevelSlider 0", "toggle DisableSleepToggle off");
		// A main-volume slider value of −40 reaches the mixer as −80, while the bubbles value
		// passes straight through.
		Assert.Equal(-80f, Mixer("MasterVolume"));
		Assert.Equal(-15f, Mixer("BubblesVolume"));
		Assert.True(Play.Fish().VibratorEnable);
		Assert.Equal("4", Menu.NumFishText.text);
		// Quality 0 is labelled Normal and turns the water off; quality 1 is High and turns it on.
		Assert.Equal("Normal", Menu.QualLevelText.text);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.False(Play.Game.myWater.activeSelf);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Play.Run("slider QualityLevelSlider 1", "toggle DisableSleepToggle on");
		Assert.Equal("High", Menu.QualLevelText.text);
		Assert.True(Play.Game.myWater.activeSelf);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

		foreach (string info in new[] { "InstructionsInfo", "BubblesInfo", "VibratorInfo", "NumFishInfo", "GraphicsQualInfo", "CreditsInfo", "DisableSleepInfo" })
		{
			Play.Run("click " + info + "Button");
			Assert.True(Play.Find<Canvas>(info + "Canvas").enabled);
			Assert.False(Menu.UICanvas.enabled);
			Play.Run("click " + info + "BackButton");
			Assert.False(Play.Find<Canvas>(info + "Canvas").enabled);
			Assert.True(Menu.UICanvas.enabled);
		}

		Play.Run("click DefaultsConfirmButton", "click DefaultsConfirmYesButton");
		Assert.False(Play.Find<Canvas>("DefaultsConfirmCanvas").enabled);
		Assert.True(Menu.UICanvas.enabled);
		// Defaults set main volume 0, bubbles −20, one fish and quality 1, and switch the vibrator
		// off on the fish as well.
		Assert.Equal(new[] { 0f, -20f, 1f, 1f }, new[] { Menu.MainVolumeSlider.value, Menu.BubblesVolumeSlider.value, Menu.NumFishSlider.value, Menu.QualityLevelSlider.value });
		Assert.False(Menu.VibratorToggle.isOn);
		Assert.False(Play.Fish().VibratorEnable);
		Assert.Equal(0f, Mixer("MasterVolume"));
	}

	[Fact]
	public void SavedSettingsReloadTheSceneAndComeBackInTheNextRun()
	{
		// The returned preferences are passed to the second boot below as the next run.
		string prefs = Play.Boot();
		Play.Run("frames 1", "slider NumFishSlider 3", "slider QualityLevelSlider 0", "toggle VibratorToggle on",
			"toggle DisableSleepToggle off", "slider BubblesVolumeSlider -25", "click ResumeButton");
		GameController before = Play.Game;
		Play.Run("frames 2");
		// Resume reloads the scene: the old GameController compares equal to null once destroyed,
		// and the new scene spawns three fish, added ones as clones.
		Assert.True(before == null);
		Assert.Equal(3, Play.Game.fishList.Count);
		Assert.Equal("Fish(Clone)", Play.Game.fishList[2].name);
		Assert.All(Play.Game.fishList, fish => Assert.True(fish.GetComponent<FishController>().VibratorEnable));
		Play.Run("click ExitButton");
		Assert.False(PlayerLoop.running);

		Play.Boot(true, prefs);
		Play.Run("frames 2");
		Assert.Equal(3, Play.Game.fishList.Count);
		Assert.Equal(3f, Menu.NumFishSlider.value);
		Assert.Equal(0f, Menu.QualityLevelSlider.value);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.True(Menu.VibratorToggle.isOn);
		Assert.False(Menu.DisableSleepToggle.isOn);
		Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
		Assert.Equal(-25f, Mixer("BubblesVolume"));

		// Defaults also replace saved values whose unsaved setting is back at the default.
		Play.Run("slider BubblesVolumeSlider -20", "slider NumFishSlider 1", "click DefaultsConfirmButton", "click DefaultsConfirmYesButton");
		Assert.Equal(new[] { -20f, 1f }, new[] { Menu.BubblesVolumeSlider.value, Menu.NumFishSlider.value });
		// Read from PlayerPrefs, since the slider would show −20 either way.
		Assert.Equal(-20f, PlayerPrefs.GetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume));

		Play.Run("slider NumFishSlider 0", "click ResumeButton", "frames 2");
		Assert.Empty(Play.Game.fishList);
		// With zero fish the list is empty and the first raw fish object stays inactive.
		Assert.False(Play.Game.rawFishList[0].activeSelf);
	}
}
