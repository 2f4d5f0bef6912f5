// Runs the game as the host program does: scene 0 built by example/'s builder, input given as the
// host's commands, PlayerPrefs in a file of the test's own.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	private static Host _host = new Host(TextWriter.Null);
	private static StringWriter _log = new StringWriter();

	/// <summary>
	/// A new run of the game on the given PlayerPrefs file (a new one when none is given), with
	/// the engine's random numbers seeded.
	/// </summary>
	public static string Boot(bool multiTouch = true, string prefsPath = null)
	{
		prefsPath = prefsPath ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefsPath);
		UnityEngine.Random.InitState(7);
		Console.SetError(_log);
		_log.GetStringBuilder().Clear();
		Scene0.Start(multiTouch);
		Assert.Equal("", _log.ToString());
		return prefsPath;
	}

	/// <summary>
	/// Runs the host's commands; an exception that a script threw and the player logged fails the
	/// test.
	/// </summary>
	public static void Run(params string[] commands)
	{
		foreach (string command in commands)
		{
			_host.Run(command);
			Assert.Equal("", _log.ToString());
		}
	}

	public static GameController Game { get { return GameController.Instance; } }

	public static FishController Fish(int index = 0)
	{
		return Game.fishList[index].GetComponent<FishController>();
	}

	public static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	public static T Field<T>(object owner, string name)
	{
		return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	/// <summary>
	/// The screen point of an upright portrait screen whose press, in cat-capture, casts the ray
	/// from the main camera through this world point.
	/// </summary>
	public static string ScreenPointAbove(Vector3 point)
	{
		Boundary box = Game.fishBoundary;
		Vector3 camera = CameraController.Instance.MainCamera.transform.position;
		Vector3 floor = camera + (point - camera) * ((camera.y - box.yMin) / (camera.y - point.y));
		return Math.Round((floor.x - box.xMin) / (box.xMax - box.xMin) * Screen.width) + " "
			+ Math.Round((floor.z - box.zMin) / (box.zMax - box.zMin) * Screen.height);
	}

	public static void InsideBox(Vector3 position, float slack)
	{
		Boundary box = Game.fishBoundary;
		Assert.InRange(position.x, box.xMin + 2 - slack, box.xMax - 2 + slack);
		Assert.InRange(position.y, box.yMin + 2 - slack, box.yMax - 2 + slack);
		Assert.InRange(position.z, box.zMin + 2 - slack, box.zMax - 2 + slack);
	}
}
