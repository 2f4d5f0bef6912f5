/*
 * Boots the game with no saved preferences and runs five frames. The test then checks that the
 * game is in aquarium mode with one fish, that the aquarium camera and lights are on, that water,
 * ripple and the terrain image are off, and that the report and version texts are shown. It also
 * checks that the first boot wrote its default settings to PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstBootRunsTheSceneInTheModeTheRulesPickWithTheDefaultsSaved()
	{
		Play.Boot();
		Play.Run("frames 5");

		GameController game = Play.Game;
		Assert.Equal(GameController.GameModes.AQUARIUM, game.GameMode);
		Assert.Single(game.fishList);
		Play.InsideBox(game.fishList[0].transform.position, 0.2f);
		Assert.Equal(192, Object.FindObjectsOfType<Collider>().Count(c => c.name.Contains("PlaceOfInterest")));
		Assert.Equal(9f, game.fishBoundary.zMin);
		Assert.True(CameraController.Instance.AquariumCamera.enabled);
		Assert.False(CameraController.Instance.MainCamera.enabled);
		Assert.True(CameraController.Instance.LightingAquarium.activeSelf);
		Assert.False(CameraController.Instance.LightingMain.activeSelf);
		Assert.False(game.myWater.activeSelf);
		Assert.False(game.RippleEffectGameObject.activeSelf);
		Assert.True(game.TerrainActual.drawHeightmap);
		Assert.False(game.TerrainImageObject.activeSelf);
		Assert.StartsWith("Device Orientation: Unknown ScreenOrientation: Portrait", Play.Find<Text>("QualityTestReportText").text);
		Assert.Equal("Ver. 1.0.0", Play.Find<Text>("VersionText").text);

		// These keys are read straight from PlayerPrefs after the boot, so their values show that
		// the defaults were saved during the first run itself.
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_HasBootedBefore));
		Assert.Equal(-20f, PlayerPrefs.GetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_NumberOfFish));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefKeys.PlayerPrefKey_DisableScreenSleep));
		Assert.True(PlayerPrefs.HasKey(PlayerPrefKeys.PlayerPrefKey_MainVolume));
	}
}
