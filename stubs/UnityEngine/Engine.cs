// A stand-in for the Unity engine, not the engine itself: the open scene and the frame loop, which
// the host (the stand-in player) drives, and the reports of what the engine was told.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
			public int frame;
		}

		private const int FRAMES_PER_SECOND = 30;

		private static List<Routine> routines = new List<Routine>();
		private static List<Object> toDestroy = new List<Object>();
		private static int frames;

		// The objects of the open scene, children included, in the order they were made.
		public static List<GameObject> scene = new List<GameObject>();
		// What the engine was told since the host last cleared this.
		public static List<string> reports = new List<string>();
		// Builds scene n into the open scene: the host's part.
		public static Action<int> sceneBuilder;
		public static bool quit;
		internal static int levelToLoad = -1;

		private static double now {
			get { return (double)frames / FRAMES_PER_SECOND; }
		}

		// Replaces the whole scene; static fields keep their values.
		public static void loadScene(int index)
		{
			foreach (GameObject go in scene) {
				markDestroyed(go);
			}
			scene.Clear();
			routines.Clear();
			toDestroy.Clear();
			levelToLoad = -1;
			sceneBuilder(index);
			foreach (GameObject go in scene.ToArray()) {
				awake(go);
			}
		}

		// Takes an object and its children out of the scene, as a prefab is.
		public static void keepOutside(GameObject go)
		{
			scene.Remove(go);
			foreach (Transform child in go.transform.children) {
				keepOutside(child.gameObject);
			}
		}

		public static void press(Vector3 point)
		{
			Input.mousePosition = point;
			Input.down = true;
		}

		public static void release(Vector3 point)
		{
			Input.mousePosition = point;
			Input.up = true;
		}

		public static void escape()
		{
			Input.escape = true;
		}

		// Runs one frame; true when it ended by loading a scene.
		public static bool frame()
		{
			frames++;
			Time.deltaTime = 1f / FRAMES_PER_SECOND;
			Time.time = (float)now;
			foreach (MonoBehaviour behaviour in behaviours()) {
				if (!behaviour.started && behaviour.gameObject.activeInHierarchy) {
					behaviour.started = true;
					behaviour.call("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours()) {
				if (behaviour.started && behaviour.gameObject.activeInHierarchy) {
					behaviour.call("Update");
				}
			}
			foreach (Routine routine in routines.ToArray()) {
				if (routine.owner.gameObject == null) {
					routines.Remove(routine);
				} else if (routine.frame < frames && now >= routine.resumeAt - 1e-6) {
					if (!step(routine)) {
						routines.Remove(routine);
					}
				}
			}
			Input.down = Input.up = Input.escape = false;
			foreach (Object obj in toDestroy.ToArray()) {
				GameObject go = obj as GameObject;
				if (go != null) {
					if (go.transform.parent != null) {
						go.transform.parent.children.Remove(go.transform);
					}
					keepOutside(go);
				}
				markDestroyed(obj);
			}
			toDestroy.Clear();
			if (levelToLoad >= 0) {
				loadScene(levelToLoad);
				return true;
			}
			return false;
		}

		internal static void destroyLater(Object obj)
		{
			toDestroy.Add(obj);
		}

		// Calls Awake at once on the behaviours of an object and its children.
		internal static void awake(GameObject go)
		{
			foreach (MonoBehaviour behaviour in go.transform.GetComponents<MonoBehaviour>()) {
				if (!behaviour.awoken) {
					behaviour.awoken = true;
					behaviour.call("Awake");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				awake(child.gameObject);
			}
		}

		// Runs at once up to the first yield.
		internal static void startCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine routine = new Routine { owner = owner, steps = steps };
			if (step(routine)) {
				routines.Add(routine);
			}
		}

		// After WaitForSeconds(t) it resumes when t seconds of game time have passed, after any
		// other value on the next frame.
		private static bool step(Routine routine)
		{
			if (!routine.steps.MoveNext()) {
				return false;
			}
			WaitForSeconds wait = routine.steps.Current as WaitForSeconds;
			routine.resumeAt = wait == null ? 0 : now + wait.seconds;
			routine.frame = frames;
			return true;
		}

		private static List<MonoBehaviour> behaviours()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in scene) {
				found.AddRange(go.transform.GetComponents<MonoBehaviour>());
			}
			return found;
		}

		private static void markDestroyed(Object obj)
		{
			obj.destroyed = true;
			GameObject go = obj as GameObject;
			if (go == null) {
				return;
			}
			foreach (Component component in go.components) {
				component.destroyed = true;
			}
			foreach (Transform child in go.transform.children) {
				markDestroyed(child.gameObject);
			}
		}
	}
}
