/*
 * Commands come one per line; blank lines and lines starting with # are skipped, and anything
 * unrecognised is echoed back as unknown. Input set by hold, release, axis or joysticks stays
 * until changed, while press and key last exactly one frame. Placeholder rooms are registered from
 * inside the frame loop, once DSAssets reports it is initialised.
 */
using System;
using System.Globalization;
using UnityEngine;
using Rewired;
using TMPro;

// does Unity's part: the scene root with AppMain, frames of 1/60 s, controller and key input read from stdin
public static class Program
{
	public static GameObject root;
	static bool roomsRegistered;

	// the scene's root object, as the engine would load it
	public static void boot()
	{
		// Cleared so that each boot registers the placeholder rooms again after its own asset
		// set-up.
		roomsRegistered = false;
		root = new GameObject("AppMain");
		root.AddComponent<AppMain>();
	}

	public static void Main()
	{
		boot();
		string line;
		// Reading stops at end of input or once the game asks to quit; the quit command returns as
		// well.
		while (!StandIn.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (a[0])
			{
			case "frames": runFrames(int.Parse(a[1])); break;
			case "press":
				// The button is down for one frame only: it is set, one frame runs, then it is
				// released without running another.
				player(a[1]).SetButton(action(a, a.Length), true);
				runFrames(1);
				player(a[1]).SetButton(action(a, a.Length), false);
				break;
			case "hold": player(a[1]).SetButton(action(a, a.Length), true); break;
			case "release": player(a[1]).SetButton(action(a, a.Length), false); break;
			// The last word is the value, read with the invariant culture: "axis 0 Move Horizontal
			// -1" sets "Move Horizontal" to -1 on player 0.
			case "axis": player(a[1]).SetAxis(action(a, a.Length - 1), float.Parse(a[a.Length - 1], CultureInfo.InvariantCulture)); break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(a[1]);
				Input.SetKey(key, true);
				runFrames(1);
				Input.SetKey(key, false);
				break;
			case "joysticks": ReInput.controllers.joystickCount = int.Parse(a[1]); break;
			// the platform signs the primary user out or in and reports it
			case "signout": UserDataManager.primaryUserSignedIn = false; UserDataManager.OnUsersChanged(); break;
			case "signin": UserDataManager.primaryUserSignedIn = true; UserDataManager.OnUsersChanged(); break;
			// a system opening a screen: open SCREENCLASS [customInput]
			case "open": UI_MenuSystem.instance.openUIScreen(typeof(AppMain).Assembly.GetType(a[1]), a.Length > 2 ? a[2] : ""); break;
			case "look":
				if (a.Length > 1)
				{
					lookFor(a[1]);
				}
				else
				{
					look();
				}
				break;
			case "quit": return;
			default: Console.WriteLine("unknown command: " + line); break;
			}
		}
	}

	static Player player(string id)
	{
		return ReInput.players.GetPlayer(int.Parse(id));
	}

	// action names may hold spaces ("Move Horizontal")
	static string action(string[] a, int end)
	{
		// For "axis 0 Move Horizontal -1" the axis case passes end 4, so words 2 and 3 are joined
		// into "Move Horizontal".
		return string.Join(" ", a, 2, end - 2);
	}

	public static void runFrames(int n)
	{
		for (int i = 0; i < n && !StandIn.quitRequested; i++)
		{
			StandIn.RunFrame(1f / 60f);
			if (!roomsRegistered && DSAssets.isInitialised)
			{
				roomsRegistered = true;
				PlaceholderRooms.Register();
			}
		}
	}

	static void look()
	{
		MGUIScreenBase screen = UI_MenuSystem.instance != null ? UI_MenuSystem.instance.getCurrentScreen() : null;
		Console.WriteLine("screen: " + (screen != null ? screen.GetType().Name : "none"));
		foreach (TextMeshPro text in root.GetComponentsInChildren<TextMeshPro>())
		{
			Console.WriteLine(text.text);
		}
	}

	static void lookFor(string name)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>())
		{
			if (t.name.Contains(name))
			{
				Vector3 p = t.position;
				// Each coordinate keeps up to two decimals with a dot, for example -0.35 or 2.
				Console.WriteLine(t.name + " " + p.x.ToString("0.##", CultureInfo.InvariantCulture) + " " + p.y.ToString("0.##", CultureInfo.InvariantCulture) + " " + p.z.ToString("0.##", CultureInfo.InvariantCulture));
			}
		}
	}
}
