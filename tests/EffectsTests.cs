/*
 * Tests the ripple, water and grab effects, the bubble sound and the mixer by booting the game,
 * sending host commands and reading the bump maps the effects write. NonFlat turns a bump map into
 * the indices of pixels that differ from flat 128 grey, and the tests read each index as column i
 * % 32 and row i / 32. Every test boots again, so no state carries over from one test to the next.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class EffectsTests
{
	private static Color32[] Bump(GameObject plane)
	{
		return ((Texture2D)plane.GetComponent<Renderer>().material.GetTexture("_BumpMap")).GetPixels32();
	}

	private static int[] NonFlat(GameObject plane)
	{
		Color32[] pixels = Bump(plane);
		return Enumerable.Range(0, pixels.Length).Where(i => pixels[i].r != 128 || pixels[i].g != 128 || pixels[i].b != 128 || pixels[i].a != 128).ToArray();
	}

	/// <summary>
	/// Every ripple test starts from this point, and only once the plane's bump map has been
	/// checked to be all flat.
	/// </summary>
	private static GameObject RipplePlane()
	{
		Play.Boot();
		Play.Run("frames 5", "key C", "frames 2");
		Assert.Empty(NonFlat(Play.Game.RippleEffectGameObject));
		return Play.Game.RippleEffectGameObject;
	}

	[Fact]
	public void APressStartsARippleAndAGrabEffectThatBothRunOut()
	{
		GameObject plane = RipplePlane();
		RippleEffect ripple = plane.GetComponent<RippleEffect>();
		Play.Run("touch 0 540 960", "frames 1", "untouch 0", "frames 1");
		int[] rippled = NonFlat(plane);
		Assert.NotEmpty(rippled);
		// Average column and row are compared to 16 at zero decimals, so a press at the screen's
		// centre, (540, 960), has to ripple the middle of the 32-wide map.
		Assert.Equal(16, rippled.Average(i => i % 32), 0);
		Assert.Equal(16, rippled.Average(i => i / 32), 0);
		Assert.All(rippled, i => Assert.Equal(128, Bump(plane)[i].r));
		Assert.Contains(plane.GetComponent<AudioSource>().lastOneShot, ripple.grabAudioClips);
		GrabParticleSystem grab = Assert.Single(Object.FindObjectsOfType<GrabParticleSystem>());
		Assert.Equal(new Vector3(25, 0, 25), grab.transform.position);
		Assert.All(grab.GetComponentsInChildren<ParticleSystem>(), particles => Assert.True(particles.isPlaying));

		// Eight frames later the grab object compares equal to null, as a destroyed Unity object
		// does, and the map is flat again.
		Play.Run("frames 8");
		Assert.Empty(Object.FindObjectsOfType<GrabParticleSystem>());
		Assert.True(grab == null);
		Assert.Empty(NonFlat(plane));
	}

	[Fact]
	public void RipplesKeepTheirIntervalFollowThePressAndClearOnEnteringCatCapture()
	{
		GameObject plane = RipplePlane();
		Play.Run("tilt FaceUp", "frames 4", "touch 0 100 1800", "frames 1", "touch 0 900 200", "frames 1");
		Assert.Single(Object.FindObjectsOfType<GrabParticleSystem>());
		int[] rippled = NonFlat(plane);
		// Pressing at (900, 200) moves the ripple right of the middle column and below row 16.
		Assert.True(rippled.Average(i => i % 32) > 16 && rippled.Average(i => i / 32) < 16);
		// Face up, alpha stays flat and red varies, the reverse of the first test, where red
		// stayed at 128.
		Assert.All(rippled, i => Assert.Equal(128, Bump(plane)[i].a));
		Assert.Contains(rippled, i => Bump(plane)[i].r != 128);

		Play.Run("untouch 0", "tilt Unknown", "frames 4", "key C", "frames 2", "key C", "frames 2");
		Assert.True(plane.activeSelf);
		Assert.Empty(NonFlat(plane));
	}

	[Fact]
	public void TheWaterWritesAMovingNormalMapToTwoTexturesInTurn()
	{
		Play.Boot();
		Play.Run("frames 5", "key C", "frames 2");
		GameObject surface = Play.Game.myWater.GetComponent<MyWater>().EffectPlane;
		Material material = surface.GetComponent<Renderer>().material;
		Texture first = material.GetTexture("_BumpMap");
		Color32[] before = Bump(surface);
		Assert.All(before, pixel => Assert.True(pixel.r == 128 && pixel.b == 128));
		// Rows follow one another: the horizontal wave changes along x, the vertical one along y.
		Assert.All(Enumerable.Range(0, before.Length), i => Assert.True(before[i].a == before[i % 32].a && before[i].g == before[i - i % 32].g));
		Play.Run("frames 1");
		// Each frame swaps in the other of two textures, so the first one is back after two
		// frames.
		Assert.NotSame(first, material.GetTexture("_BumpMap"));
		Assert.NotEqual(before, Bump(surface));
		Play.Run("frames 1");
		Assert.Same(first, material.GetTexture("_BumpMap"));

		Play.Run("tilt FaceUp", "frames 1");
		// After tilting face up, alpha and blue stay flat while red carries the wave.
		Assert.All(Bump(surface), pixel => Assert.True(pixel.a == 128 && pixel.b == 128));
		Assert.Contains(Bump(surface), pixel => pixel.r != 128);
	}

	[Fact]
	public void TheBubblesPlayAndTheMixerTakesTheSavedVolumesAtStart()
	{
		string prefs = Play.Boot();
		Play.Run("frames 1");
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_MainVolume, -12);
		PlayerPrefs.SetFloat(PlayerPrefKeys.PlayerPrefKey_BubbleVolume, -30);
		PlayerPrefs.Save();

		// The second boot reuses the prefs returned by the first, so the volumes saved in between
		// are what the mixer holds at start.
		Play.Boot(true, prefs);
		Play.Run("frames 1");
		AudioMixer mixer = AudioMixerControl.Instance.audioMixer;
		Assert.True(mixer.GetFloat("MasterVolume", out float master));
		Assert.True(mixer.GetFloat("BubblesVolume", out float bubbles));
		Assert.Equal(-12f, master);
		Assert.Equal(-30f, bubbles);
		Assert.True(Play.Find<AudioSource>("Bubbles").isPlaying);

		AudioMixerControl first = AudioMixerControl.Instance;
		// A second AudioMixerControl is created, and after one frame only the first one is left.
		Object.Instantiate(first.gameObject);
		Play.Run("frames 1");
		Assert.Same(first, Assert.Single(Object.FindObjectsOfType<AudioMixerControl>()));
	}
}
