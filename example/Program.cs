// The host's start: `dotnet run --project example [--mouse]`, then one command a line on standard
// input (see README.md). PlayerPrefs are saved when the input ends, as on Quit.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene0.Start(!args.Contains("--mouse"));
		Host host = new Host(Console.Out);
		string line;
		while (PlayerLoop.running && (line = Console.ReadLine()) != null)
		{
			try
			{
				host.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
		if (PlayerLoop.running)
		{
			PlayerPrefs.Save();
		}
	}
}
