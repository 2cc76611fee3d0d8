// A small replacement of iTween, the tweening script, written from this game's calls alone: Hash,
// ShakePosition with "x", "y", "z", "time" and the onComplete keys, LoopType and Stop.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum LoopType { none }

	static List<iTween> running = new List<iTween>();
	Hashtable args;
	Vector3 start;
	float elapsed;

	public static Hashtable Hash(params object[] keysAndValues) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
			table[keysAndValues[i]] = keysAndValues[i + 1];
		return table;
	}

	// Shakes the target round where it stands, by at most x, y and z on each axis, for time seconds, puts it
	// back, then sends onComplete with onCompleteParams to onCompleteTarget.
	public static void ShakePosition(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.start = target.transform.localPosition;
		running.Add(tween);
	}

	// Halts every running tween, with no completion message.
	public static void Stop() {
		foreach (iTween tween in running) Destroy(tween);
		running.Clear();
	}

	float Get(string key, float otherwise) { return args.ContainsKey(key) ? (float)args[key] : otherwise; }

	void Update() {
		elapsed += Time.deltaTime;
		if (elapsed < Get("time", 1)) {
			transform.localPosition = start + new Vector3(Get("x", 0) * Random.Range(-1f, 1f), Get("y", 0) * Random.Range(-1f, 1f), Get("z", 0) * Random.Range(-1f, 1f));
			return;
		}
		transform.localPosition = start;
		running.Remove(this);
		Destroy(this);
		GameObject target = args["onCompleteTarget"] as GameObject ?? gameObject;
		if (args.ContainsKey("onComplete"))
			target.SendMessage((string)args["onComplete"], args["onCompleteParams"], SendMessageOptions.DontRequireReceiver);
	}
}
