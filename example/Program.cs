// The start: builds the scene, then reads commands from standard input (see README).
using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// Runs the game from text commands. After building the scene it reads lines until end of input or
/// "quit". Each line becomes frames, a key press for one frame, a pause message, or a message sent
/// to a named active object. After each non-blank line it prints stamina, fish and coins, even when
/// the command threw, because the error is caught and printed first.
/// </summary>
public static class Program {
	public static void Main(string[] args) {
		if (Array.IndexOf(args, "offline") >= 0)
			Application.internetReachability = NetworkReachability.NotReachable;
		Scene.Build();
		StaminaManager.Instance().showDebug = Array.IndexOf(args, "debug") >= 0;
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try {
				if (w[0] == "wait")
					for (DateTime end = DateTime.Now.AddSeconds(double.Parse(w[1])); DateTime.Now < end; ) {
						Thread.Sleep(33);
						Engine.Frame(0.033f);
					}
				else if (w[0] == "key") Engine.Frame(0.033f, Enum.Parse<KeyCode>(w[1]));
				else if (w[0] == "pause" || w[0] == "resume") Engine.Pause(w[0] == "pause");
				else if (GameObject.Find(w[0]) == null || w.Length < 2) Console.WriteLine("unknown command: " + line);
				else GameObject.Find(w[0]).SendMessage(w[1], w.Length > 2 ? w[2] : null);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
			Player p = Database.Instance().player;
			Console.WriteLine("stamina {0}, fish {1}, coins {2}", p.GetStamina(), p.fish, p.coins);
		}
	}
}
