using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tweens run by a component added to the animated object for the tween's length.
/// </summary>
public class Animations : MonoBehaviour {

	public static void Scale (GameObject target, Vector3 from, Vector3 to, float time, float delay, _EaseType easeType, int loop, bool ignoreTimeScale, bool isLocal, Action<object> onComplete)
	{
		Animations runner = target.AddComponent<Animations> ();
		runner.StartCoroutine (runner.ScaleOverTime (target, from, to, time, delay, easeType, onComplete));
	}

	IEnumerator ScaleOverTime (GameObject target, Vector3 from, Vector3 to, float time, float delay, _EaseType easeType, Action<object> onComplete)
	{
		target.transform.localScale = from;
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}
		for (float elapsed = 0; elapsed < time; elapsed += Time.deltaTime) {
			target.transform.localScale = Vector3.Lerp (from, to, Ease (easeType, elapsed / time));
			yield return null;
		}
		target.transform.localScale = to;
		Destroy (this);
		if (onComplete != null) {
			onComplete (target);
		}
	}

	/// <summary>
	/// The power curves (Quad to Quint) in their In, Out and InOut forms; any other type runs linear.
	/// </summary>
	static float Ease (_EaseType easeType, float t)
	{
		int kind = (int)easeType;
		int curve = (kind - 1) % 10;
		if (kind < 1 || kind > 30 || curve > 3) {
			return t;
		}
		float power = curve + 2;
		if (kind <= 10) {
			return Mathf.Pow (t, power);
		}
		if (kind <= 20) {
			return 1 - Mathf.Pow (1 - t, power);
		}
		return t < 0.5f ? Mathf.Pow (2 * t, power) / 2 : 1 - Mathf.Pow (2 - 2 * t, power) / 2;
	}
}
