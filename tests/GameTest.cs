/*
 * Base for every test class: its constructor, run per test by xUnit, resets the engine, store, ad
 * readiness, PlayerPrefs, score, global flags and two private statics, then captures console
 * output into printed. Start builds the scene and runs two seconds; Run, Escape and ShowPanel
 * advance frames, and the helpers read coins, the ball material, the open dialog text and counts
 * of printed lines. Parallel runs are off because all of this is static.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh scene, empty PlayerPrefs and a new session, and reads what the stand-ins print.
/// </summary>
public abstract class GameTest
{
	protected readonly StringWriter printed = new StringWriter();

	protected GameTest()
	{
		Engine.Clear();
		SoomlaStore.ResetForTest();
		AdNetwork.MakeVideoReadyForTest(false);
		PlayerPrefs.DeleteAll();
		ScoreManager.score = 0;
		GlobalData.isInPause = GlobalData.isInGamePlay = false;
		// A new session: the game's own statics as a fresh start has them.
		typeof(IStoreEvents).GetField("isRestoreTransactionInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		// A leftover count from an earlier test would otherwise change when the rating prompt
		// appears.
		typeof(IncentiveService).GetField("RATE_SHOW_COUNT", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
		// Everything the game prints from here on lands in printed for Count and Contains.
		Console.SetOut(printed);
	}

	protected static void Start()
	{
		Scene.Build();
		Run();
	}

	protected static void Run(float seconds = 2)
	{
		// The frame count is seconds divided by the current delta, rounded; if the delta were
		// 0.02, Run(0.3f) would step 15 frames.
		for (int a = 0; a < Math.Round(seconds / Time.deltaTime); a++)
		{
			Engine.Frame();
		}
	}

	protected static void Escape()
	{
		Engine.PressKey(KeyCode.Escape);
		Run();
	}

	protected static GameObject Find(string name) => Engine.objects.First(g => g.name == name);
	protected static int Coins => IStore.GetBalance(IStoreIDS.VIRTUAL_CURRENCY);
	protected static string Ball => global::Ball.Instance.GetComponent<MeshRenderer>().material.name;
	/// <summary>
	/// Null when no PopUp is open, so asserting a text also asserts that the dialog is up.
	/// </summary>
	protected static string Dialog => PopUp.Instance.IsOpen() ? PopUp.Instance.details.text : null;
	/// <summary>
	/// Builds a timestamp in the yyyy_M_d_H_m_s form the tests write into PlayerPrefs.
	/// </summary>
	protected static string HoursAgo(int hours) => DateTime.Now.AddHours(-hours).ToString("yyyy_M_d_H_m_s");
	/// <summary>
	/// Whole-line matches only, with trailing "\r" or spaces trimmed, so a longer line that merely
	/// contains the text is not counted.
	/// </summary>
	protected int Count(string line) => printed.ToString().Split('\n').Count(l => l.TrimEnd() == line);

	protected static void ShowPanel(string name)
	{
		UI.Instance.ActivePanel(Find(name));
		Run();
	}
}
