/*
 * Starts the host. It reads the arguments, points the data folder and the log there, builds one
 * scene, then runs frames on the main thread while a background thread queues lines from standard
 * input. Between frames every queued line runs through Commands. The loop ends on quit, at end of
 * input once the queue is empty, or when Engine.HasQuit becomes true.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: loads a scene, runs the frame loop in real time, reads commands on standard input
/// and prints the screen after each. Arguments: [game|admin|demo|benchmark [spawnType] [count]]
/// [--device folder].
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = "game", device = Path.Combine(".devices", "device1");
		int[] benchmark = { 0, 12 };
		int numbers = 0;
		// Numbers count only after "benchmark" has been read, and at most two of them. So
		// "benchmark 1 30 --device d2" sets spawn type 1, 30 NPCs and the folder d2, while any
		// other word replaces the scene.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--device") device = args[++i];
			else if (scene == "benchmark" && numbers < 2 && int.TryParse(args[i], out int n)) benchmark[numbers++] = n;
			else scene = args[i];
		}
		Application.persistentDataPath = Path.GetFullPath(device);
		Application.version = "1.0";
		Directory.CreateDirectory(Application.persistentDataPath);
		// The log is overwritten on every run and flushed line by line.
		Debug.output = new StreamWriter(Path.Combine(Application.persistentDataPath, "log.txt"), false) { AutoFlush = true };

		if (scene == "admin") Scene.BuildAdmin();
		else if (scene == "demo") Scene.BuildDemo();
		else if (scene == "benchmark") Scene.BuildBenchmark(benchmark[0], benchmark[1]);
		else Scene.BuildGame();

		BlockingCollection<string> commands = new BlockingCollection<string>();
		new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) commands.Add(line);
			// After CompleteAdding, IsCompleted turns true only once the queue is also drained.
			// The background flag stops this thread from keeping the process alive.
			commands.CompleteAdding();
		}) { IsBackground = true }.Start();

		Console.WriteLine("Commands: show | wait <seconds> | tap <path> [Method [argument]] | type <path> <text> | quit");
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		double last = 0;
		Func<float> frame = () =>
		{
			// The 20 ms sleep paces the loop. dt is the real time since the previous frame, so
			// time spent running commands counts as well.
			Thread.Sleep(20);
			double now = clock.Elapsed.TotalSeconds;
			float dt = (float)(now - last);
			last = now;
			Engine.Step(dt);
			return dt;
		};
		Commands shell = new Commands(Console.Out, frame);
		while (!Engine.HasQuit)
		{
			frame();
			// Checked after a frame, so lines already queued still run before the loop ends at end
			// of input.
			if (commands.IsCompleted) break;
			while (!Engine.HasQuit && commands.TryTake(out string command))
			{
				// quit leaves at once, without the closing message.
				if (!shell.Run(command)) return 0;
			}
		}
		Console.WriteLine(Engine.HasQuit ? "The application quit." : "");
		return 0;
	}
}
