// The start: does the engine's part and no more. Points the engine stand-in at the game's data
// folder and a persistent folder, builds the start scene in code (scenes are engine assets),
// runs frames of 1/30 s for about 6 s of game time or until the game quits, tells the game it
// quits, then exits 0.
using System;
using System.IO;
using EscapeEngine;
using EscapeEngine.UILogic;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		EngineHost.DataPath = AppContext.BaseDirectory;
		if (args.Length > 0)
		{
			EngineHost.PersistentDataPath = Path.GetFullPath(args[0]);
		}

		new GameObject("StartGameInitializer").AddComponent<StartGameInitializerObject>();
		new GameObject("StartMenu").AddComponent<StartMenuController>();

		const float frame = 1f / 30f;
		for (int i = 0; i < 6 * 30 && !EngineHost.QuitRequested; i++)
		{
			EngineHost.RunFrame(frame);
		}
		EngineHost.SendApplicationQuit();
		return 0;
	}
}
