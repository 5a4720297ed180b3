// The example host: does the engine's part. It starts the game-server stand-in, registers the
// scenes and prefabs, loads the first scene, "Splash", and runs 30 frames a second, reading one
// command a line: a button's label (or icon) taps it, an empty line taps the screen centre, "back"
// presses Escape, "wait N" runs N seconds, "quit" or the end of input exits. After each it prints
// the screen.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		int port = FreePort();
		GameServer.Server.Start(port);

		Scenes.Register(port);
		Application.LoadLevel("Splash");
		// The splash's loader opens "Menu" after a second.
		Run(2);
		Print();
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string command = line.Trim();
			Vector2 centre = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
			if (command == "")
			{
				StandIn.Mouse(centre, true);
				Run(1f / 30);
				StandIn.Mouse(centre, false);
			}
			else if (command == "back")
			{
				StandIn.KeyUp(KeyCode.Escape);
			}
			else if (command.StartsWith("wait "))
			{
				Run(float.Parse(command.Substring(5)));
			}
			else if (!Scenes.Tap(command))
			{
				Console.WriteLine("(no active button \"" + command + "\")");
			}
			Run(1);
			Print();
		}
		// The engine saves the player's prefs when the application quits.
		PlayerPrefs.Save();
		GameServer.Server.Stop();
	}

	// A loopback port that no one listens on.
	public static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	// Runs frames of 1/30 s in real time.
	static void Run(float seconds)
	{
		for (int i = 0; i < (int)Math.Round(seconds * 30); i++)
		{
			StandIn.Frame(1f / 30);
			Thread.Sleep(33);
		}
	}

	static void Print()
	{
		Console.WriteLine("---- screen ----");
		foreach (string line in Scenes.Screen())
			Console.WriteLine(line);
	}
}
