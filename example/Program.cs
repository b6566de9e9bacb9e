using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Console host: starts at StartScene and reads commands, one a line, from standard input:
/// wait SECONDS, tap NAME, slide NAME VALUE, stick left|right X Y, stick left|right off,
/// key escape, notify background|active|banner|bannerbottom, state, quit. It ends at the end of
/// input or when the game quits.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		EngineHost.Print = Console.WriteLine;
		Run(delegate { Driver.Start("StartScene"); });
		string line;
		while(!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;
			if(words[0] == "quit")
				break;
			Console.WriteLine("> " + line.Trim());
			Run(delegate { Command(words); });
		}
	}

	static void Command(string[] words)
	{
		switch(words[0])
		{
		case "wait":
			Driver.Wait(Number(words[1]));
			Console.WriteLine("time " + UnityEngine.Time.time.ToString("0.00", CultureInfo.InvariantCulture));
			break;
		case "tap":
			Console.WriteLine(Driver.Tap(words[1]));
			break;
		case "slide":
			Console.WriteLine(Driver.Slide(words[1], Number(words[2])));
			break;
		case "stick":
			if(words[2] == "off")
				Driver.StickOff(words[1]);
			else
				Driver.Stick(words[1], Number(words[2]), Number(words[3]));
			Console.WriteLine("stick " + words[1] + " " + string.Join(" ", words, 2, words.Length - 2));
			break;
		case "key":
			if(words[1] == "escape")
				Driver.KeyEscape();
			Console.WriteLine("key " + words[1]);
			break;
		case "notify":
			Notify(words[1]);
			Driver.Step();
			break;
		case "state":
			Console.WriteLine(Driver.State());
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>
	/// What the device calls: the app going to the background and coming back, and the ad service
	/// when a banner ad has arrived.
	/// </summary>
	static void Notify(string what)
	{
		switch(what)
		{
		case "background":
			GameManager.ApplicationDidEnterBackground();
			break;
		case "active":
			GameManager.ApplicationDidBecameActive();
			break;
		case "banner":
			GameManager.BannerAdReceived();
			break;
		case "bannerbottom":
			GameManager.BannerBottomAdReceived();
			break;
		default:
			Console.WriteLine("unknown notification: " + what);
			break;
		}
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A script that throws is reported, as the engine logs it, and the host goes on.
	/// </summary>
	static void Run(Action action)
	{
		try
		{
			action();
		}
		catch(Exception e)
		{
			Console.WriteLine("exception: " + e);
		}
	}
}
