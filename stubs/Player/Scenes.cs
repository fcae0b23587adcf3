// Stand-in for the Unity player's scenes: each scene is a short list of the objects and components that the game's code finds in it (no scene files exist).
using System.Collections.Generic;
using UnityEngine;

namespace PlayerHost
{
	public static class Scenes
	{
		public const string First = "First";

		// One line an object: its path, then its components, separated by '|'. Objects are made
		// inactive, given their components, then switched on in this order, so every object exists
		// when the first Awake runs (UIManager before the scene's bootstrap).
		public static readonly Dictionary<string, string[]> Lists = new Dictionary<string, string[]>
		{
			[First] = new[] {
				"UI|UIRoot|UIManager", "UI/UIDisable", "UI/UIVisible", "UI/Camera|Camera|UICamera",
				"Game/Stage|StageManager", "Game/Vnet|Network", "GameSystem|GameManager",
				"Main Camera|Camera|CameraControl", "ResourceManager|ResourceManager",
				"UCCallbackMessage|UCCallbackMessage", "FirstGame|FirstGame|GameUpdate",
			},
			["OutGameScene"] = new[] {
				"UI|UIRoot|UIManager", "UI/UIDisable", "UI/UIVisible", "UI/Camera|Camera|UICamera",
				"Game/Stage|StageManager", "Game/Vnet|Network", "GameSystem|GameManager",
				"Main Camera|Camera|CameraControl", "UCCallbackMessage|UCCallbackMessage", "OutGame|OutGame",
			},
			["InGameScene"] = new[] {
				"UI|UIRoot|UIManager", "UI/UIDisable", "UI/UIVisible", "UI/Camera|Camera|UICamera",
				"Game/Stage|StageManager", "Game/Vnet|Network", "GameSystem|GameManager",
				"GameSystem/BattleScene", "GameSystem/DualManager", "GameSystem/DualManager/Player",
				"GameSystem/DualManager/Opp", "MainCamera|Camera|CameraControl", "SpriteManager|SpriteManager",
				"EffectManager|EffectManager", "UCCallbackMessage|UCCallbackMessage", "InGame|InGame",
			},
			["NetGameScene"] = new[] {
				"UI|UIRoot|UIManager", "UI/UIDisable", "UI/UIVisible", "UI/Camera|Camera|UICamera",
				"0_NetGame/Stage|StageManager", "0_NetGame/VNet|Network", "GameSystem/BattleScene",
				"GameSystem/DualManager", "GameSystem/DualManager/Player", "GameSystem/DualManager/Opp",
				"GameSystem|NetGameManager", "MainCamera|Camera|CameraControl", "EffectManager|EffectManager",
				"UCCallbackMessage|UCCallbackMessage", "NetGame|NetGame",
			},
			["TutorialScene"] = new[] {
				"Back_Black_Tutorial", "UI|UIRoot|TutorialUI", "UI/UICamera|Camera|UICamera",
				"UI/UIPlayer=UI/3/Prefabs/UIPlayer", "UI/UIEnemy=UI/3/Prefabs/UIEnemy", "UI/UINext=UI/3/Prefabs/UINext",
				"UI/UITutorial=UI/Tutorial/UITutorial",
				"Tutorial/Stage|TutorialStage", "Tutorial/Vnet|Network",
				"TutorialSystem/TutorialDual/Tutorial_Player|TutorialLib",
				"TutorialSystem/TutorialDual/Tutorial_Opp|TutorialLib", "TutorialSystem/TutorialDual|TutorialDual",
				"TutorialSystem|TutorialManager", "MainCamera|Camera|CameraControl", "EffectManager|EffectManager",
				"UCCallbackMessage|UCCallbackMessage", "TutorialScene|TutorialScene",
			},
		};

		/// <summary>Registers every scene's builder with the engine, as Unity knows the build's scenes.</summary>
		public static void Register()
		{
			foreach (var pair in Lists)
			{
				string[] list = pair.Value;
				Engine.SceneBuilders[pair.Key] = () => Build(list);
			}
		}

		static void Build(string[] list)
		{
			var made = new Dictionary<string, GameObject>();
			var roots = new List<GameObject>();
			foreach (string line in list)
			{
				string[] parts = line.Split('|');
				GameObject go = parts[0].Contains('=') ? Place(parts[0], made, roots) : Make(parts[0], made, roots);
				for (int i = 1; i < parts.Length; i++)
					go.AddComponent(parts[i]);
			}
			foreach (GameObject root in roots)
				root.SetActive(true);
		}

		/// <summary>"path=prefab": a view of the scene made from a Resources prefab (the plain form).</summary>
		static GameObject Place(string line, Dictionary<string, GameObject> made, List<GameObject> roots)
		{
			string[] pair = line.Split('=');
			var template = (GameObject)Resources.Load(pair[1]);
			bool active = template.activeSelf;
			// cloned inactive, so that it wakes with the rest of the scene
			template.SetActive(false);
			var go = (GameObject)Object.Instantiate(template);
			template.SetActive(active);
			int cut = pair[0].LastIndexOf('/');
			go.name = pair[0].Substring(cut + 1);
			go.transform.parent = Make(pair[0].Substring(0, cut), made, roots).transform;
			go.SetActive(active);
			made[pair[0]] = go;
			return go;
		}

		static GameObject Make(string path, Dictionary<string, GameObject> made, List<GameObject> roots)
		{
			if (made.TryGetValue(path, out GameObject found))
				return found;
			int cut = path.LastIndexOf('/');
			var go = new GameObject(path.Substring(cut + 1));
			if (cut < 0)
			{
				go.SetActive(false);
				roots.Add(go);
			}
			else
				go.transform.parent = Make(path.Substring(0, cut), made, roots).transform;
			made[path] = go;
			return go;
		}
	}
}
