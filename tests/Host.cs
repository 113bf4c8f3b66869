using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>Runs the host as the player would: a fresh process, a script of commands, what it printed.</summary>
static class Host
{
	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "traffic-" + Guid.NewGuid().ToString("N") + ".prefs"); }

	public static string Run(string script, string prefs = null, string scene = "game")
	{
		return Run(script, out _, prefs, scene);
	}

	public static string Run(string script, out string log, string prefs = null, string scene = "game")
	{
		string dll = Path.Combine(AppContext.BaseDirectory, "Player.dll");
		var psi = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
		};
		foreach (var a in new[] { dll, "--scene", scene, "--prefs", prefs ?? NewPrefs(), "--seed", "1" }) psi.ArgumentList.Add(a);
		using (var p = Process.Start(psi))
		{
			var err = p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(script.Replace("\r", "") + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			log = err.Result;
			return output;
		}
	}

	/// <summary>A player who has played once: the next launch opens the daily bonus.</summary>
	public static string Returning()
	{
		string prefs = NewPrefs();
		Run("tap MainMenu.StartGameOnClick", prefs);
		return prefs;
	}

	/// <summary>What each "show" printed, in order.</summary>
	public static string[] Shows(string output) { return output.Split("screen: ").Skip(1).Select(s => "screen: " + s).ToArray(); }

	/// <summary>The text after "name: " on the shown line of that name, or null.</summary>
	public static string Line(string shown, string name)
	{
		foreach (var l in shown.Split('\n')) if (l.Trim().StartsWith(name + ": ")) return l.Trim().Substring(name.Length + 2);
		return null;
	}

	public static int Number(string shown, string name) { return int.Parse(Line(shown, name).Replace(",", "")); }

	/// <summary>A value of the race line: "x", "z" or "speed".</summary>
	public static float Car(string shown, string what)
	{
		return float.Parse(Regex.Match(shown, "race: car .*?" + what + " (-?[0-9.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
	}

	/// <summary>The line of the car standing on a display.</summary>
	public static string CarLine(string shown) { return Regex.Match(shown, "car: .*").Value; }
}
