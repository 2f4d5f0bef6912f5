/*
 * Checks fish behaviour by running the game through Play: free swimming inside the fish box,
 * picking new destinations, capture and dragging by a touch or the mouse in cat-capture mode, and
 * the aquarium glass tap. Each test boots, advances frames and feeds input through Play.Run
 * command strings. It then reads results from the fish, its Animator, AudioSource and particle
 * systems, and reads the private destination collider through Play.Field.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FishTests
{
	/// <summary>
	/// Every capture test fails here, before touching anything, if pressing C did not switch to
	/// cat-capture mode.
	/// </summary>
	private static void CatCapture(bool multiTouch = true)
	{
		Play.Boot(multiTouch);
		Play.Run("frames 5", "key C", "frames 2");
		Assert.Equal(GameController.GameModes.CAT_CAPTURE, Play.Game.GameMode);
	}

	/// <summary>
	/// Takes the Animator model's up vector into the fish's own space, so Atan2(-x, y) is the roll
	/// in degrees about the fish's forward axis: an upright model gives 0 and an up of (-1, 0, 0)
	/// gives 90.
	/// </summary>
	private static float Roll(FishController fish)
	{
		Transform model = fish.GetComponentInChildren<Animator>().transform;
		Vector3 up = fish.transform.InverseTransformDirection(model.TransformDirection(Vector3.up));
		return Mathf.Atan2(-up.x, up.y) * 180 / Mathf.PI;
	}

	[Fact]
	public void FishSwimToPlacesOfInterestInsideTheBox()
	{
		Play.Boot();
		FishController fish = null;
		Vector3 start = Vector3.zero;
		float farthest = 0, fastest = 0;
		HashSet<Collider> destinations = new HashSet<Collider>();
		for (int frame = 0; frame < 600; frame++)
		{
			Play.Run("frames 1");
			fish = Play.Fish();
			// Only the position at frame 4 is kept as the start, so distance is measured from
			// where the fish is after boot.
			if (frame < 5)
			{
				start = fish.transform.position;
				continue;
			}
			Play.InsideBox(fish.transform.position, 0.25f);
			farthest = System.Math.Max(farthest, (fish.transform.position - start).magnitude);
			fastest = System.Math.Max(fastest, fish.GetComponentInChildren<Animator>().GetFloat("FishSpeed"));
			// The set counts each destination collider once, so its size is the number of distinct
			// places visited.
			destinations.Add(Play.Field<Collider>(fish, "_destinationCollider"));
		}
		Assert.True(farthest > 5, "the fish stayed within " + farthest);
		Assert.True(fastest > 1, "FishSpeed peaked at " + fastest);
		Assert.True(destinations.Count > 3, "destinations: " + destinations.Count);
		// A fish that never banks fails as surely as one rolled past 12.5 degrees.
		Assert.InRange(Mathf.Abs(Roll(fish)), 0.01f, 12.5f);

		// A pitched fish keeps its horizontal speed, turned to its heading.
		fish.ForceChooseNewDestination();
		Play.Run("frames 1");
		fish.rigidBody.rotation = Quaternion.Euler(-60, 0, 0);
		fish.rigidBody.velocity = new Vector3(0, 0, 4);
		Play.Run("frames 1");
		Assert.InRange(new Vector2(fish.rigidBody.velocity.x, fish.rigidBody.velocity.z).magnitude, 3, 5);
	}

	[Fact]
	public void ReachingTheDestinationOrLeavingTheBoxIsHandledInTheNextStep()
	{
		Play.Boot();
		Play.Run("frames 5");
		FishController fish = Play.Fish();
		fish.ForceChooseNewDestination();
		Play.Run("frames 1");
		Collider reached = Play.Field<Collider>(fish, "_destinationCollider");
		// One step after the body is placed on its destination, the fish must already hold a
		// different collider.
		fish.rigidBody.position = reached.transform.position;
		Play.Run("frames 1");
		Assert.NotSame(reached, Play.Field<Collider>(fish, "_destinationCollider"));

		fish.rigidBody.position = new Vector3(-100, 500, 100);
		Play.Run("frames 1");
		Play.InsideBox(fish.transform.position, 0.25f);
	}

	[Fact]
	public void ATouchOnAFishCapturesItUntilItsFingerLifts()
	{
		CatCapture();
		Play.Run("toggle VibratorToggle on");
		FishController fish = Play.Fish();
		Play.Run("touch 3 " + Play.ScreenPointAbove(fish.transform.position), "frames 2");
		Assert.True(fish.Captured);
		// Moving the same finger 500 pixels right must drag the fish over 5 units along x, held at
		// its lift height to one decimal place.
		Play.Run("touch 3 300 900", "frames 1");
		float left = fish.transform.position.x;
		Play.Run("touch 3 800 900", "frames 1");
		Assert.True(fish.Captured);
		Assert.True(fish.transform.position.x > left + 5);
		Assert.Equal(45 + fish.CaptureLiftHeightDelta, fish.transform.position.y, 1);
		Assert.All(fish.GetComponentsInChildren<ParticleSystem>(), splash => Assert.True(splash.isPlaying));
		AudioSource flap = fish.GetComponent<AudioSource>();
		Assert.True(flap.isPlaying);
		Assert.Equal(fish.SplashVolume, flap.volume);
		Assert.True(Handheld.vibrations > 0);
		// A held fish lies on its side, about 90 degrees either way.
		Assert.InRange(Mathf.Abs(Roll(fish)), 78, 102);
		Assert.True(fish.GetComponentInChildren<Animator>().GetBool("Captured"));

		Play.Run("untouch 3", "frames 1");
		Assert.False(fish.Captured);
		// After release the flap keeps playing at a falling volume; six frames later it and the
		// splashes stop and the fish is upright.
		Assert.True(flap.isPlaying);
		Assert.True(flap.volume < fish.SplashVolume);
		Play.Run("frames 6");
		Assert.False(flap.isPlaying);
		Assert.All(fish.GetComponentsInChildren<ParticleSystem>(), splash => Assert.False(splash.isPlaying));
		Assert.InRange(Mathf.Abs(Roll(fish)), 0, 12.5f);

		// A tap that lifts before the fish's next step lets it go.
		Play.Run("touch 4 " + Play.ScreenPointAbove(fish.transform.position), "frames 1", "untouch 4", "frames 1");
		Assert.False(fish.Captured);
	}

	[Fact]
	public void TheMouseCapturesWithoutMultiTouchAndAPressAwayCatchesNone()
	{
		CatCapture(false);
		FishController fish = Play.Fish();
		// The press is 8 units along x toward x = 25, so a fish at x 10 gets a press at 18 and one
		// at x 40 a press at 32.
		Vector3 away = fish.transform.position + new Vector3(fish.transform.position.x < 25 ? 8 : -8, 0, 0);
		Play.Run("mouse " + Play.ScreenPointAbove(away), "frames 2");
		Assert.False(fish.Captured);
		Play.Run("mouse up", "frames 1", "mouse " + Play.ScreenPointAbove(fish.transform.position), "frames 2");
		Assert.True(fish.Captured);
		Assert.Equal(0, Handheld.vibrations);
		Play.Run("mouse up", "frames 1");
		Assert.False(fish.Captured);
	}

	[Fact]
	public void AFishFollowsTheClosestTouchAndThenThatFinger()
	{
		CatCapture();
		FishController fish = Play.Fish();
		Play.Run("touch 0 1000 1800", "touch 1 " + Play.ScreenPointAbove(fish.transform.position), "frames 2");
		Assert.True(fish.Captured);
		Vector3 held = fish.transform.position;
		// Finger 0 moving must leave the fish's x unchanged to three places, so the fish stays
		// bound to finger 1.
		Play.Run("touch 0 20 100", "frames 1");
		Assert.Equal(held.x, fish.transform.position.x, 3);
		Play.Run("untouch 1", "frames 2");
		Assert.False(fish.Captured);
	}

	[Fact]
	public void AnAquariumTapSendsEveryPursuingFishToTheTappedTile()
	{
		Play.Boot();
		Play.Run("frames 1", "slider NumFishSlider 2", "click ResumeButton", "frames 6");
		Assert.Equal(2, Play.Game.fishList.Count);
		Boundary box = Play.Game.fishBoundary;
		// A point one unit in from the box's minimum x and y corner on its near z face; the
		// trigger hit by a ray from 20 units in front of it is the tile the tap should pick.
		Vector3 tile = new Vector3(box.xMin + 1, box.yMin + 1, box.zMin);
		Collider tapped = System.Array.Find(Object.FindObjectsOfType<Collider>(), c => c.isTrigger && c.Raycast(new Ray(tile - Vector3.forward * 20, Vector3.forward), out RaycastHit hit, 20.5f));
		// Screen size divided by box size gives pixels per box unit, rounded, so the touch lands
		// one unit from the screen corner; a 1080-pixel width over a 50-unit box gives 21.6,
		// rounded to 22.
		Play.Run("touch 0 " + System.Math.Round(Screen.width / (box.xMax - box.xMin)) + " " + System.Math.Round(Screen.height / (box.yMax - box.yMin)), "frames 1", "untouch 0");
		Assert.All(Play.Game.fishList, fish => Assert.Same(tapped, Play.Field<Collider>(fish.GetComponent<FishController>(), "_destinationCollider")));
		AudioSource glass = Play.Find<AudioSource>("GlassTap");
		Assert.True(glass.isPlaying);
		Assert.Contains(glass.lastOneShot, Play.Find<GlassTapSource>("GlassTap").glassTapClips);
	}

	[Fact]
	public void AHeldTouchTapsTheGlassAgainOnlyAfterTheInterval()
	{
		Play.Boot();
		Play.Run("frames 5");
		// With a 1 second interval the held touch taps once, the sound ends within five frames,
		// and it plays again only after more frames pass.
		Play.Find<GlassTapSource>("GlassTap").tapDurationSec = 1;
		Play.Run("touch 0 500 500", "frames 1");
		AudioSource glass = Play.Find<AudioSource>("GlassTap");
		Assert.True(glass.isPlaying);
		Play.Run("frames 5");
		Assert.False(glass.isPlaying);
		Play.Run("frames 6");
		Assert.True(glass.isPlaying);
	}
}
