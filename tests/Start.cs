using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start in a process of its own (UserData and TitleMain keep static state), on a command
/// script, with a PlayerPrefs file of its own and WWW pointed at a settings server on 127.0.0.1.
/// </summary>
public sealed class Start {
	public static readonly string Repo = findRepo();
	public static readonly string Server = serve(Path.Combine(Repo, "stubs", "server"));

	public string output;
	public readonly string prefsFile = Path.GetTempFileName();

	public Start(params string[] prefs) {
		File.WriteAllLines(prefsFile, prefs);
	}

	public Dictionary<string, string> prefs {
		get { return File.ReadAllLines(prefsFile).Select(l => l.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1]); }
	}

	public Start run(string script, string host = null, string lang = "en_US.UTF-8") {
		string file = Path.GetTempFileName();
		File.WriteAllText(file, script);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Game.dll") + "\" \"" + file + "\"");
		info.RedirectStandardOutput = true;
		info.RedirectStandardError = true;
		info.Environment["PLAYERPREFS"] = prefsFile;
		info.Environment["WWW_HOST"] = host ?? Server;
		info.Environment["LANG"] = lang;
		info.Environment["LC_ALL"] = lang;
		using (Process p = Process.Start(info)) {
			var err = p.StandardError.ReadToEndAsync();
			output = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(60000));
			output += err.Result;
		}
		return this;
	}

	// The line that "show" printed for NAME, the last one when there are several.
	public string shown(string name) {
		return output.Split('\n').Last(l => l.TrimStart().StartsWith(name + " active="));
	}

	// That line with the lines of its children below it.
	public string shownTree(string name) {
		string[] lines = output.Split('\n');
		int i = Array.LastIndexOf(lines, shown(name));
		int indent = lines[i].Length - lines[i].TrimStart().Length;
		return string.Join("\n", lines.Skip(i).TakeWhile((l, n) => n == 0 || l.Length - l.TrimStart().Length > indent));
	}

	// The x of every position that "show" printed for NAME.
	public float[] shownX(string name) {
		return output.Split('\n').Where(l => l.TrimStart().StartsWith(name + " active=")).Select(l => number(Regex.Match(l, @"position=\((-?[\d.]+)").Groups[1].Value)).ToArray();
	}

	public static float number(string s) {
		return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
	}

	// A settings server for a folder other than stubs/server, holding the given settings file; the
	// first `fails` requests for it get a 404.
	public static string serveSettings(string xml, int fails = 0) {
		string dir = Directory.CreateTempSubdirectory().FullName;
		Directory.CreateDirectory(Path.Combine(dir, "more_apps"));
		File.WriteAllText(Path.Combine(dir, "more_apps", "app_hagame_and.xml"), xml);
		return serve(dir, fails);
	}

	private static string serve(string dir, int fails = 0) {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		string url = "http://127.0.0.1:" + port + "/";
		listener.Prefixes.Add(url);
		listener.Start();
		new Thread(() => {
			while (true) {
				HttpListenerContext c = listener.GetContext();
				string path = Path.Combine(dir, c.Request.Url.AbsolutePath.TrimStart('/'));
				if (File.Exists(path) && fails-- <= 0) {
					byte[] body = File.ReadAllBytes(path);
					c.Response.OutputStream.Write(body, 0, body.Length);
				}
				else {
					c.Response.StatusCode = 404;
				}
				c.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return url;
	}

	private static string findRepo() {
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "server"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}
}
