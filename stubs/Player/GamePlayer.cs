// Stand-in for the Unity player: starts the game's first scene, steps the engine, and carries out a person's commands (click, press, drag, release, type, wait, screen, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

namespace PlayerHost
{
	public class GamePlayer
	{
		/// <summary>Pace frames to the wall clock (the Player); tests step as fast as they can.</summary>
		public bool RealTime = true;
		public bool Quit { get; private set; }
		/// <summary>"HOST:LOBBY:BATTLE:WEB" of a running game server; null: start the server stand-in.</summary>
		public string Server;
		/// <summary>Start the server stand-in inside this process (the tests) rather than in its own.</summary>
		public bool ServerInProcess;
		/// <summary>New accounts of the started server stand-in begin past the tutorial.</summary>
		public bool PastTutorial;
		/// <summary>The game's patch mode (Registry._assetBundleMode): its data from the downloaded asset bundles.</summary>
		public bool AssetBundles;

		public void Start()
		{
			Registry._assetBundleMode = AssetBundles;
			AndroidStandIn.AndroidStandIns.Register();
			ServerStart.Start(Server, ServerInProcess, PastTutorial);
			Scenes.Register();
			Application.LoadLevel(Scenes.First);
			Step();
		}

		public void Step()
		{
			var started = DateTime.UtcNow;
			Engine.Step();
			if (RealTime)
			{
				double left = Engine.FrameTime - (DateTime.UtcNow - started).TotalSeconds;
				if (left > 0)
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left));
			}
		}

		public void Wait(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - 0.0001f)
				Step();
		}

		/// <summary>Carries out one command line; returns what it prints (the screen's changes).</summary>
		public string Execute(string line)
		{
			string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return string.Empty;
			List<string> before = ScreenLines();
			switch (words[0])
			{
			case "click":
				GameObject clicked = Need(words, 1);
				if (Path(clicked).StartsWith("UI/"))
				{
					UICamera.Click(clicked);
					Engine.EndInput();
				}
				else
				{
					// a tap on a world object (a battle card): the finger goes down and up on it
					Engine.PointerDown(clicked);
					Wait(0.1f);
					Engine.PointerUp();
				}
				Wait(0.1f);
				break;
			case "press":
				Engine.PointerDown(Need(words, 1));
				Wait(0.1f);
				break;
			case "drag":
				if (!Input.GetMouseButton(0))
				{
					Engine.PointerDown(Need(words, 1));
					Wait(0.1f);
				}
				if (words.Length > 3 && words[2] == "onto")
					Engine.PointerMoveTo(Need(words, 3));
				else if (words.Length > 3)
					Engine.PointerMoveBy(new Vector2(Number(words[2]), Number(words[3])));
				Wait(0.1f);
				break;
			case "release":
				Engine.PointerUp();
				Wait(0.1f);
				break;
			case "type":
				Type(Need(words, 1), string.Join(" ", words.Skip(2)));
				Wait(0.1f);
				break;
			case "wait":
				Wait(words.Length > 1 ? Number(words[1]) : 1f);
				break;
			case "screen":
				return string.Join("\n", ScreenLines()) + "\n";
			case "quit":
				Quit = true;
				return string.Empty;
			default:
				return "unknown command: " + words[0] + "\n";
			}
			List<string> after = ScreenLines();
			var changes = new StringBuilder();
			foreach (string gone in before.Except(after))
				changes.Append("- ").Append(gone).Append('\n');
			foreach (string shown in after.Except(before))
				changes.Append("+ ").Append(shown).Append('\n');
			return changes.ToString();
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		GameObject Need(string[] words, int index)
		{
			if (words.Length <= index)
				throw new ArgumentException("the command needs an object name");
			GameObject go = Find(words[index]);
			if (go == null)
				throw new ArgumentException("no active object " + words[index]);
			return go;
		}

		/// <summary>The active object NAME (or whose path ends in NAME); UI objects come first.</summary>
		public static GameObject Find(string name)
		{
			GameObject card = BattleCards.Find(name);
			if (card != null)
				return card;
			// NAME#N: the Nth of the objects NAME (the items of a list share their prefab's name, shown without "(Clone)")
			int nth, hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
				name = name.Substring(0, hash);
			else
				nth = 1;
			List<GameObject> found = ActiveObjects().Where(go => Named(go, name)).OrderBy(go => Path(go).StartsWith("UI/") ? 0 : 1).ToList();
			return nth >= 1 && nth <= found.Count ? found[nth - 1] : null;
		}

		static bool Named(GameObject go, string name)
		{
			string path = Path(go);
			return go.name == name || path.EndsWith("/" + name) || ("/" + path).Replace("(Clone)", "").EndsWith("/" + name);
		}

		static void Type(GameObject field, string text)
		{
			UILabel label = field.GetComponent<UILabel>() ?? field.GetComponentInChildren<UILabel>();
			if (label == null)
				throw new ArgumentException(field.name + " takes no text");
			label.text = text;
		}

		public static IEnumerable<GameObject> ActiveObjects()
		{
			var open = new Stack<Transform>();
			foreach (GameObject root in Engine.RootObjects.Reverse())
				if (root.activeSelf)
					open.Push(root.transform);
			while (open.Count > 0)
			{
				Transform tr = open.Pop();
				yield return tr.gameObject;
				for (int i = tr.childCount - 1; i >= 0; i--)
					if (tr.GetChild(i).gameObject.activeSelf)
						open.Push(tr.GetChild(i));
			}
		}

		static string Path(GameObject go)
		{
			string path = go.name;
			for (Transform tr = go.transform.parent; tr != null; tr = tr.parent)
				path = tr.name + "/" + path;
			return path;
		}

		/// <summary>Each visible widget under /UI with its label text or sprite name, then the battle cards.</summary>
		public static List<string> ScreenLines()
		{
			var lines = new List<string>();
			foreach (GameObject go in ActiveObjects())
			{
				string path = Path(go);
				if (!path.StartsWith("UI/"))
					continue;
				path = path.Replace("UI/UIVisible/", "").Replace("(Clone)", "");
				UILabel label = go.GetComponent<UILabel>();
				UISprite sprite = go.GetComponent<UISprite>();
				UIToggle toggle = go.GetComponent<UIToggle>();
				if (toggle != null)
					path += toggle.value ? " (on)" : " (off)";
				if (label != null && label.enabled)
					lines.Add(path + " \"" + label.text + "\"");
				else if (sprite != null && sprite.enabled)
					lines.Add(path + " [" + sprite.spriteName + "]");
				else if (go.GetComponent<UIButtonMessage>() != null)
					lines.Add(path + " (button)");
			}
			lines.AddRange(BattleCards.Lines());
			return lines;
		}
	}
}
