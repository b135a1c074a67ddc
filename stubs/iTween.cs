// Stand-in for the iTween animation plug-in: only the calls the game makes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// Moves the target's localScale x and y to the given values over "time" seconds, frame by frame.
	public static void ScaleTo(GameObject target, Hashtable args) {
		target.AddComponent<iTween>().StartCoroutine(Scale(target.transform, Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["time"])));
	}

	static IEnumerator Scale(Transform t, float x, float y, float time) {
		Vector3 from = t.localScale;
		for (float passed = 0; passed < time; ) {
			yield return null;
			passed += Time.deltaTime;
			float k = Math.Min(1, passed / time);
			t.localScale = new Vector3(from.x + (x - from.x) * k, from.y + (y - from.y) * k, from.z);
		}
	}
}
