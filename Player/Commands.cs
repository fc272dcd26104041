using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Player
{
	/// <summary>The start's commands: what a player does to the device.</summary>
	public static class Commands
	{
		/// <summary>Runs one command line; false when the program should end.</summary>
		public static bool Run(string line, TextWriter output)
		{
			string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				return true;
			}
			string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
			switch (words[0])
			{
				case "quit":
					return false;
				case "wait":
					PlayerLoop.RunFor(float.Parse(arg, CultureInfo.InvariantCulture));
					break;
				case "action":
					// A tapped button: the shown button that sends the action, else the action as a scene button sends it.
					Screens.Action(arg);
					PlayerLoop.RunFrame();
					break;
				case "screen":
					Screens.Print(output);
					break;
				case "message":
					// A button wired to a scene object's method, as the engine's UI events call it: message <object> <method>
					string[] target = arg.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
					GameObject receiver = target.Length == 2 ? GameObject.Find(target[0]) : null;
					if (receiver == null)
					{
						output.WriteLine("no object: " + arg);
						break;
					}
					receiver.SendMessage(target[1], SendMessageOptions.DontRequireReceiver);
					break;
				case "scene":
					// A scene by name, as the editor opens it: scene <name>
					Application.LoadLevel(arg);
					PlayerLoop.RunFrame();
					break;
				case "add":
					Tools.Add(arg, output);
					break;
				case "set":
					Tools.Set(arg, output);
					break;
				case "get":
				case "call":
					Tools.Call(arg, output);
					break;
				case "tree":
					Tools.Tree(arg, output);
					break;
				case "records":
					Tools.Records(arg, output);
					break;
				case "touch":
					Fight.Touch(new Vector2(Number(arg, 0), Number(arg, 1)));
					break;
				case "release":
					Fight.Release();
					break;
				case "swipe":
					Fight.Swipe(new Vector2(Number(arg, 0), Number(arg, 1)), new Vector2(Number(arg, 2), Number(arg, 3)));
					break;
				case "tilt":
					Fight.Tilt(Number(arg, 0), arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length > 1 ? Number(arg, 1) : 0f);
					break;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
			return true;
		}

		/// <summary>The n-th number of the argument.</summary>
		private static float Number(string arg, int n)
		{
			return float.Parse(arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[n], CultureInfo.InvariantCulture);
		}
	}
}
