/*
 * Checks switching between cat capture and aquarium, screen-orientation handling, light scaling
 * and the on-screen report, reading the CameraController, ScrnOrientController and Lighting
 * singletons after a Play boot. Orientation comes from "tilt" and screen size from "screen"
 * commands. Tests wait several frames before checking, since a new orientation is applied only
 * after it has been held.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
	private static Vector3 Up(Component component)
	{
		return component.transform.TransformDirection(Vector3.up);
	}

	/// <summary>
	/// Vectors count as equal within 0.001, so rotation round-off does not fail the test; both
	/// vectors are printed on failure.
	/// </summary>
	private static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected.x + "," + expected.y + "," + expected.z + " got " + actual.x + "," + actual.y + "," + actual.z);
	}

	[Fact]
	public void KeyCAndTheDeviceOrientationSwitchTheMode()
	{
		Play.Boot();
		Play.Run("frames 5", "key C", "frames 2");
		GameController game = Play.Game;
		CameraController cameras = CameraController.Instance;
		Assert.Equal(GameController.GameModes.CAT_CAPTURE, game.GameMode);
		Assert.True(cameras.MainCamera.enabled && cameras.LightingMain.activeSelf);
		Assert.False(cameras.AquariumCamera.enabled || cameras.LightingAquarium.activeSelf);
		Assert.True(game.myWater.activeSelf && game.RippleEffectGameObject.activeSelf && game.TerrainImageObject.activeSelf);
		Assert.False(game.TerrainActual.drawHeightmap || game.TerrainActual.drawTreesAndFoliage);
		Assert.Equal(39f, game.fishBoundary.yMin);
		Assert.Equal(192, Object.FindObjectsOfType<Collider>().Count(c => c.name.Contains("PlaceOfInterest")));

		Play.Run("touch 0 " + Play.ScreenPointAbove(Play.Fish().transform.position), "frames 2");
		Assert.True(Play.Fish().Captured);
		// Tilting out of cat capture releases the fish even though touch 0 is still down.
		Play.Run("tilt Portrait", "frames 5");
		Assert.Equal(GameController.GameModes.AQUARIUM, game.GameMode);
		Assert.False(Play.Fish().Captured);
		Assert.True(cameras.AquariumCamera.enabled);
		Assert.Equal(9f, game.fishBoundary.zMin);
		Play.Run("untouch 0", "tilt FaceUp", "frames 4");
		Assert.Equal(GameController.GameModes.CAT_CAPTURE, game.GameMode);
		Play.Run("tilt FaceDown", "frames 4");
		Assert.Equal(GameController.GameModes.AQUARIUM, game.GameMode);
		// Unknown keeps the current mode, while FaceUp picks cat capture and FaceDown aquarium.
		Play.Run("tilt Unknown", "frames 4");
		Assert.Equal(GameController.GameModes.AQUARIUM, game.GameMode);
		Play.Run("key C", "frames 1");
		Assert.Equal(GameController.GameModes.CAT_CAPTURE, game.GameMode);
	}

	[Fact]
	public void CatCaptureLeavesTheWaterOffAtSavedQualityZero()
	{
		Play.Boot();
		Play.Run("frames 5");
		PlayerPrefs.SetInt(PlayerPrefKeys.PlayerPrefKey_QualityLevel, 0);
		Play.Run("key C", "frames 2");
		Assert.Equal(GameController.GameModes.CAT_CAPTURE, Play.Game.GameMode);
		Assert.False(Play.Game.myWater.activeSelf);
	}

	[Fact]
	public void ANewOrientationHeldLongEnoughTurnsTheScreenTheCamerasAndTheBox()
	{
		Play.Boot();
		Play.Run("frames 5", "tilt LandscapeLeft", "frames 2");
		ScrnOrientController orientation = ScrnOrientController.Instance;
		CameraController cameras = CameraController.Instance;
		// Two frames after the tilt nothing is applied yet; three more frames are needed.
		Assert.Equal(DeviceOrientation.Unknown, orientation.myDeviceOrientation);
		Play.Run("frames 3");
		Assert.Equal(ScreenOrientation.LandscapeLeft, orientation.myRelativeScreenOrientation);
		Assert.Equal(1920, orientation.myScreen.width);
		Assert.Equal(1080, orientation.myScreen.height);
		Near(new Vector3(-1, 0, 0), Up(cameras.MainCamera));
		Near(new Vector3(-1, 0, 0), Up(cameras.AquariumCamera));
		// The aquarium camera sits at the centre of a box 50 wide and 50 × 1080 / 1920 = 28.125
		// high, so at x 25 and y 14.0625.
		Near(new Vector3(25, 25f * 1080 / 1920, -10), cameras.AquariumCamera.transform.position);
		Assert.Equal(25f, cameras.MainCamera.orthographicSize);
		Assert.Equal(14.18f, cameras.MainCamera.fieldOfView, 2);
		Assert.Equal(50f, Play.Game.fishBoundary.xMax);
		Assert.Equal(28.125f, Play.Game.fishBoundary.yMax);
		Near(new Vector3(1, 0, 0), Up(Play.Find<Button>("SettingsButton")));
		// In LandscapeLeft the relative position is (1920 − y, x), so (100, 200) becomes (1720,
		// 100), and z passes through.
		Near(new Vector3(1720, 100, 7), orientation.TransformScreenPosFromTrueToRelative(new Vector3(100, 200, 7)));
		Assert.Equal(new Vector2(1720, 100), orientation.TransformScreenPosFromTrueToRelative(new Vector2(100, 200)));

		Play.Run("tilt PortraitUpsideDown", "frames 4");
		Near(new Vector3(0, 0, -1), Up(cameras.MainCamera));
		// In PortraitUpsideDown it is (1080 − x, 1920 − y), giving (980, 1720).
		Assert.Equal(new Vector2(980, 1720), orientation.TransformScreenPosFromTrueToRelative(new Vector2(100, 200)));
		Play.Run("screen 1920 1080", "frames 2");
		// A 1920 by 1080 screen rescales the orthographic size to 25 × 1080 / 1920 while the box
		// keeps its 50-unit width, and rebuilding leaves 192 place-of-interest colliders rather
		// than a second set.
		Assert.Equal(25f * 1080 / 1920, cameras.MainCamera.orthographicSize, 3);
		Assert.Equal(50f, Play.Game.fishBoundary.xMax);
		Assert.Equal(192, Object.FindObjectsOfType<Collider>().Count(c => c.name.Contains("PlaceOfInterest")));
	}

	[Fact]
	public void KindleModelsGetLandscapeLeftAndRightSwapped()
	{
		Play.Boot();
		Play.Run("frames 5", "tilt LandscapeRight", "frames 4");
		Assert.Equal(ScreenOrientation.LandscapeRight, ScrnOrientController.Instance.myRelativeScreenOrientation);
		// In LandscapeRight the mapping is (y, 1080 − x); after the model command, a LandscapeLeft
		// tilt is reported as LandscapeRight.
		Assert.Equal(new Vector2(200, 980), ScrnOrientController.Instance.TransformScreenPosFromTrueToRelative(new Vector2(100, 200)));
		Play.Run("model Amazon KFTT", "tilt LandscapeLeft", "frames 4");
		Assert.Equal(ScreenOrientation.LandscapeRight, ScrnOrientController.Instance.myRelativeScreenOrientation);
	}

	[Fact]
	public void LightingRescalesTheSceneIntensitiesWithoutCompounding()
	{
		Play.Boot();
		Play.Run("frames 1");
		Lighting lighting = Lighting.Instance;
		lighting.BrightnessScale = 0.5f;
		lighting.UpdateLightBrightness();
		// Two calls at 0.5 still give half the base fill of 0.5, that is 0.25 and not 0.125, so
		// each call scales from stored base values.
		lighting.UpdateLightBrightness();
		Assert.Equal(0.25f, lighting.FillLight.intensity);
		Assert.Equal(0.5f, lighting.AquaMainLight.intensity);
		lighting.BrightnessScale = 0;
		lighting.UpdateLightBrightness();
		Assert.Equal(0f, lighting.HairLight.intensity);
		lighting.BrightnessScale = 1;
		lighting.UpdateLightBrightness();
		// Scale 1 restores the bases: 1, 0.5 and one third for main, fill and hair in both light
		// sets.
		Assert.Equal(new[] { 1f, 0.5f, 1f / 3, 1f, 0.5f, 1f / 3 },
			new[] { lighting.MainLight, lighting.FillLight, lighting.HairLight, lighting.AquaMainLight, lighting.AquaFillLight, lighting.AquaHairLight }.Select(l => l.intensity));
	}

	[Fact]
	public void TheReportShowsTheOrientationsAndScreenSizesEveryFrame()
	{
		Play.Boot();
		Play.Run("frames 5", "tilt FaceDown", "screen 800 1200", "frames 1");
		// One frame after the tilt the device reports FaceDown while myDeviceOrientation is still
		// Unknown.
		Assert.Equal("Device Orientation: FaceDown ScreenOrientation: Portrait myDeviceOrientation: Unknown myRelativeScreenOrientation: Portrait"
			+ " Screen.height: 1200 Screen.width: 800 myScreen.height: 1200 myScreen.width: 800", Play.Find<Text>("QualityTestReportText").text);
	}
}
