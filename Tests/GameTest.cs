/*
 * Sets up each xunit test with a fresh temporary persistent data folder and an http_proxy aimed at
 * a closed loopback port, so web requests fail until StartServer runs PolyServer.dll as a child
 * process, collects its output in Received and repoints the proxy at it. Launch and the helpers
 * advance simulated frames through Engine and find on-screen objects by name; Dispose kills the
 * server and deletes the folder. Parallel runs are off because environment variables and the
 * engine's static lists belong to the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test has its own persistent data folder and launches the start's scene; the maker's server is
/// a closed loopback port unless the test starts the stand-in in stubs/PolyServer.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Data = Directory.CreateTempSubdirectory("game").FullName;
	/// <summary>
	/// Filled from the process's output-reader thread, so each read and write holds its lock.
	/// </summary>
	protected readonly List<string> Received = new List<string>();
	protected Scene Scene;
	Process server;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
		// FreePort's listener is already stopped, so nothing answers on this port and every
		// request fails to connect.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + FreePort());
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Screen.width = 640;
		Screen.height = 1136;
		GooglePlayGames.PlayGamesPlatform.Instance.Scores.Clear();
		GooglePlayGames.PlayGamesPlatform.Instance.Progress.Clear();
	}

	public void Dispose()
	{
		if (server != null)
		{
			server.Kill();
			server.Dispose();
		}
		Directory.Delete(Data, true);
	}

	protected void Launch()
	{
		Scene = new Scene();
		Engine.Run(0.5f);
	}

	protected bool Tap(string name)
	{
		return Scene.Tap(name);
	}

	protected static GameObject Visible(string name)
	{
		return Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && Scene.OnScreen(g));
	}

	protected static string Text(string name)
	{
		return Visible(name).GetComponent<TextMeshPro>().text;
	}

	protected void StartPlay()
	{
		Tap(Visible("Play") != null ? "Play" : "PlayAgain");
		if (Visible("Tutorial") != null)
			Tap("Tutorial");
		Engine.Run(2.5f);
		Assert.True(RandomSpawn.inst.isPlaying);
	}

	protected void PlayGame(int taps)
	{
		StartPlay();
		for (int i = 0; i < taps; i++)
			Tap("Dot");
		RunUntil(() => Visible("PlayAgain") != null, 300);
	}

	protected static void RunUntil(Func<bool> done, float seconds)
	{
		// t counts simulated time, FrameTime per step, so seconds 1 allows about 60 steps before
		// the assert fails.
		for (float t = 0; !done(); t += Engine.FrameTime)
		{
			Assert.True(t < seconds, "not done in time");
			Engine.Step();
		}
	}

	protected void TapDotUntil(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 3000, "not done in time");
			Tap("Dot");
		}
	}

	protected void StartServer(string folder = null)
	{
		int port = FreePort();
		var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PolyServer.dll"));
		start.ArgumentList.Add(port.ToString());
		start.ArgumentList.Add(folder ?? Path.Combine(Root(), "stubs", "PolyServer", "sample"));
		server = Process.Start(start);
		// A null line marks the end of the stream and is skipped.
		server.OutputDataReceived += (s, e) => { lock (Received) if (e.Data != null) Received.Add(e.Data); };
		server.BeginOutputReadLine();
		WaitFor("listening on");
		// Repointed only after the listening line, so no request reaches the port before it is
		// bound.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	/// <summary>The first line that the server printed with this text in it.</summary>
	protected string WaitFor(string text)
	{
		// 300 tries 50 ms apart wait up to 15 seconds of wall time.
		for (int i = 0; i < 300; i++)
		{
			lock (Received)
				if (Received.Any(l => l.Contains(text)))
					return Received.First(l => l.Contains(text));
			Thread.Sleep(50);
		}
		throw new TimeoutException(text);
	}

	static string Root()
	{
		var dir = new DirectoryInfo(AppContext.BaseDirectory);
		while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj")))
			dir = dir.Parent;
		return dir.FullName;
	}

	static int FreePort()
	{
		// Port 0 lets the system choose a free loopback port, which is read and then released.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}
}
