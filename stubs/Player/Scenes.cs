// A stand-in for the Unity scene files, not the scenes themselves: each scene is built from its
// controller's own public fields, with the sizes, tags and inactive objects that the scenes set.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// Numbered as in GameParams.
	private static readonly Type[] controllers = {
		typeof(MenuController), typeof(OptionController), typeof(OperationTrainingController),
		typeof(BrainCruncherControler), typeof(SettingsController), typeof(PlusNumberController),
		typeof(PlusNumberOptionsController), typeof(BubbleNumberController)
	};
	private static readonly int[] audioSources = { 1, 2, 6, 7, 2, 4, 2, 4 };
	private static readonly Dictionary<string, int>[] arraySizes = {
		new Dictionary<string, int>(), new Dictionary<string, int>(), new Dictionary<string, int> { { "buttons", 15 } },
		new Dictionary<string, int> { { "buttons", 16 } }, new Dictionary<string, int>(),
		new Dictionary<string, int> { { "buttons", 6 }, { "buttonTexts", 4 } }, new Dictionary<string, int>(),
		new Dictionary<string, int> { { "buttons", 13 } }
	};
	private static readonly string[][] startInactive = {
		new string[0], new string[0], new[] { "completeBox" }, new[] { "resultLayer", "completeBox", "reviewBox" },
		new string[0], new[] { "completeBox", "questionNoComponent" }, new string[0],
		new[] { "completeBox", "scoreText", "levelText" }
	};
	private static readonly Dictionary<string, string> menuTags = new Dictionary<string, string> {
		{ "setup", "SetupButton" }, { "otherGame", "OtherGameButton" }, { "rate", "RateButton" },
		{ "additionAndSubtraction", "AdditionAndSubtraction" }, { "multiplicationAndDivision", "MultiplicationAndDivision" },
		{ "feelClever", "FeelingClever" }, { "brainCruncher", "BrainCruncher" }, { "plusNumber", "PlusNumber" },
		{ "bubbleNumber", "BubbleNumber" }
	};

	// Boxes are 2 by 2 and 4 apart, so a press that nudges one by half a unit overlaps no other.
	private const float SPACING = 4;

	public static void build(int index)
	{
		Type type = controllers[index];
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.tag = "MainCamera";
		Camera camera = cameraObject.AddComponent<Camera>();
		GameObject holder = new GameObject(type.Name);
		if (type == typeof(BubbleNumberController)) {
			holder.tag = "BubbleNumberController";
		}
		// Unlike Unity, adding a script here runs no Awake. Engine.loadScene calls Awake only once
		// the whole scene is built, so every field set below is already in place by then.
		Component controller = holder.AddComponent(type);
		for (int i = 0; i < audioSources[index]; i++) {
			holder.AddComponent<AudioSource>();
		}

		int place = 0;
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (field.Name == "bubblePrefab") {
				field.SetValue(controller, bubblePrefab());
			} else if (field.Name == "levelUpPrefab") {
				field.SetValue(controller, levelUpPrefab());
			} else if (field.FieldType == typeof(GameObject)) {
				field.SetValue(controller, button(field.Name, place++));
			} else if (field.FieldType == typeof(GameObject[])) {
				GameObject[] items = new GameObject[arraySizes[index][field.Name]];
				for (int i = 0; i < items.Length; i++) {
					items[i] = button(field.Name + "[" + i + "]", place++);
				}
				field.SetValue(controller, items);
			} else if (field.FieldType == typeof(Sprite)) {
				field.SetValue(controller, new Sprite(field.Name));
			} else if (field.FieldType == typeof(Camera)) {
				field.SetValue(controller, camera);
			}
		}

		if (index == GameParams.MENU_SCENE) {
			foreach (KeyValuePair<string, string> pair in menuTags) {
				find(pair.Key).tag = pair.Value;
			}
		}
		foreach (string name in startInactive[index]) {
			find(name).SetActive(false);
		}
		Engine.reports.Add("scene " + index + " " + type.Name);
	}

	private static GameObject find(string name)
	{
		return Engine.scene.Find(go => go.name == name);
	}

	// An object with a text, a sprite and a 2 by 2 box, at its own place.
	private static GameObject button(string name, int place)
	{
		GameObject go = new GameObject(name);
		go.transform.localPosition = new Vector3(place * SPACING, 0, 0);
		go.AddComponent<TextMesh>();
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		return go;
	}

	private static GameObject bubblePrefab()
	{
		GameObject bubble = new GameObject("bubblePrefab");
		bubble.tag = "Bubble";
		bubble.AddComponent<BubbleController>();
		bubble.AddComponent<SpriteRenderer>();
		GameObject text = new GameObject("Text");
		text.AddComponent<TextMesh>();
		text.transform.SetParent(bubble.transform);
		Engine.keepOutside(bubble);
		return bubble;
	}

	private static GameObject levelUpPrefab()
	{
		GameObject levelUp = new GameObject("levelUpPrefab");
		levelUp.AddComponent<LevelUpCutinController>();
		levelUp.AddComponent<TextMesh>();
		Engine.keepOutside(levelUp);
		return levelUp;
	}
}
