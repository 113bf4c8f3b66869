using System;
using System.Diagnostics;
using System.IO;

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

	/// <summary>The lines of the n-th "show" (0-based) in the output.</summary>
	public static string Shown(string output, int n)
	{
		var parts = output.Split("screen: ");
		return "screen: " + parts[n + 1];
	}
}
