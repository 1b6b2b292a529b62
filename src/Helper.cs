using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Small coroutines and formatting shared by the screens.
/// </summary>
public static class Helper
{
	/// <summary>
	/// Coroutine that waits the given seconds, then runs the action.
	/// </summary>
	public static IEnumerator InvokeInSeconds(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	/// <summary>
	/// Coroutine that moves the rect from one position to another over the duration, then runs
	/// the actions in order.
	/// </summary>
	public static IEnumerator SmoothMove(RectTransform rect, Vector3 from, Vector3 to, float duration, List<Action> whenDone)
	{
		float elapsed = 0f;
		while (elapsed < duration)
		{
			elapsed += Time.deltaTime;
			rect.anchoredPosition3D = Vector3.Lerp(from, to, elapsed / duration);
			yield return null;
		}
		rect.anchoredPosition3D = to;
		foreach (Action action in whenDone)
		{
			action();
		}
	}

	public static string FormatCurrency(double value)
	{
		return value.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The share of max that current is, for an Image's fillAmount; 0 when max is 0.
	/// </summary>
	public static float GetFillAmmountValue(float max, float current)
	{
		return max == 0 ? 0 : current / max;
	}
}//Helper...
