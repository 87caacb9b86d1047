/*
 * Each method reads the start value at once, when it is called, and hands Over a setter that
 * interpolates toward the target. Over is an iterator, so nothing moves until the returned
 * enumerator is run, for example by StartCoroutine. If the object changes between the call and the
 * start, the animation still begins from the value read at the call.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Coroutines that change a value over the given seconds of game time and end exactly on the target.
/// </summary>
public class Actions
{
	public static IEnumerator ZoomTo(GameObject g, Vector3 scale, float seconds)
	{
		Vector3 from = g.transform.localScale;
		return Over(seconds, t => g.transform.localScale = Vector3.Lerp(from, scale, t));
	}

	public static IEnumerator Move(GameObject g, Vector3 localPosition, float seconds)
	{
		Vector3 from = g.transform.localPosition;
		return Over(seconds, t => g.transform.localPosition = Vector3.Lerp(from, localPosition, t));
	}

	public static IEnumerator FadeTo(Image image, float alpha, float seconds)
	{
		float from = image.color.a;
		return Over(seconds, t =>
		{
			Color c = image.color;
			c.a = from + (alpha - from) * t;
			image.color = c;
		});
	}

	public static IEnumerator RotateTo(GameObject g, Vector3 euler, float seconds)
	{
		Quaternion from = g.transform.localRotation;
		return Over(seconds, t => g.transform.localRotation = Quaternion.Lerp(from, Quaternion.Euler(euler), t));
	}

	static IEnumerator Over(float seconds, System.Action<float> apply)
	{
		// With seconds 1 and deltaTime 0.02, t runs 0, 0.02, 0.04 and so on for about 50 frames.
		// If seconds is 0 or less, the loop is skipped and the target is applied at once, without
		// yielding.
		for (float time = 0; time < seconds; time += Time.deltaTime)
		{
			apply(time / seconds);
			yield return null;
		}
		// Float sums rarely land exactly on seconds, so the final value is set here explicitly.
		apply(1);
	}
}
