using UnityEngine;
using UnityEngine.UI;
using System;
using System.Globalization;
using System.Linq;

/// <summary>
/// Does the engine's part: builds the scene, runs frames, passes on clicks and the back key, and prints the screen.
/// One command a line: "Escape", or "object method [argument]", which calls that public method on a component of
/// the scene object as a button would.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Run();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			string[] words = line.Trim().Split(' ', 3);
			if (words[0] == "Escape")
			{
				Engine.PressKey(KeyCode.Escape);
			}
			else if (words.Length > 1)
			{
				Click(words);
			}
			Run();
		}
	}

	// Two seconds of game time, then the screen.
	static void Run()
	{
		for (int a = 0; a < Math.Round(2 / Time.deltaTime) && !Engine.quit; a++)
		{
			Engine.Frame();
		}
		Console.WriteLine("--- screen ---");
		Engine.objects.Where(g => g.transform.parent == null).ToList().ForEach(g => Print(g, ""));
	}

	static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

	static void Click(string[] words)
	{
		GameObject target = Find(words[0]);
		if (target == null)
		{
			Console.WriteLine("no object named " + words[0]);
			return;
		}
		var call = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods().Where(m => m.Name == words[1]).Select(m => (c, m))).FirstOrDefault();
		if (call.m == null)
		{
			Console.WriteLine(words[0] + " has no method " + words[1]);
			return;
		}
		object[] args = call.m.GetParameters().Select((p, i) => i == 0 && words.Length > 2 ? Argument(words[2], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
		try
		{
			object result = call.m.Invoke(call.m.IsStatic ? null : call.c, args);
			if (call.m.ReturnType != typeof(void))
			{
				Console.WriteLine("=> " + result);
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("error: " + (e.InnerException ?? e).Message);
		}
	}

	// A number, true or false, a text, or a scene object's name, passed as that object or as its component.
	static object Argument(string text, Type type)
	{
		if (type == typeof(GameObject))
		{
			return Find(text);
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Find(text)?.GetComponent(type);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}

	// Each shown object with its text or material; a character in the shop on one line with its colour.
	static void Print(GameObject g, string indent)
	{
		if (!g.activeInHierarchy)
		{
			return;
		}
		string line = indent + g.name;
		Text text = g.GetComponent<Text>();
		MeshRenderer mesh = g.GetComponent<MeshRenderer>();
		ItemInfo item = g.GetComponent<ItemInfo>();
		if (text != null)
		{
			line += ": \"" + text.text + "\"";
		}
		if (mesh != null)
		{
			line += ": " + mesh.material;
		}
		if (item != null)
		{
			PurchaseManager shop = PurchaseManager.Instance;
			Color c = item.material.color;
			line += ": " + (c == shop.unlockedColor ? "unlocked" : c == shop.lockedColor ? "locked" : c.ToString()) + " colour";
			line += (item.locker.activeSelf ? ", locker shown" : "") + (g.transform.parent.parent.GetComponent<ScrollRectSnap>().selectedItem == g ? ", centred" : "");
		}
		bool children = g.transform.Cast<Transform>().Any(t => t.gameObject.activeSelf);
		if (indent != "" || children || text != null || mesh != null)
		{
			Console.WriteLine(line);
		}
		if (item == null)
		{
			foreach (Transform child in g.transform)
			{
				Print(child.gameObject, indent + "  ");
			}
		}
	}
}
