using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace BE
{
/// <summary>
/// A number shown in Texts with a format: NONE shows a change at once, VALUE counts the shown
/// value towards the target in Update over about half a second.
/// </summary>
public class BENumber
{
	public enum IncType { NONE, VALUE }

	IncType type;
	string format;
	double min;
	double max;
	double shown;
	double target;
	double speed; // per second
	List<Text> texts = new List<Text>();

	public BENumber(IncType _type, string _format, double _min, double _max, double _value)
	{
		type = _type;
		format = _format;
		min = _min;
		max = _max;
		shown = target = Math.Clamp(_value, min, max);
	}

	public void AddUIText(Text text)
	{
		if (!texts.Contains(text))
			texts.Add(text);
		Show();
	}

	public void ChangeTo(double value)
	{
		target = Math.Clamp(value, min, max);
		if (type == IncType.NONE)
			shown = target;
		speed = Math.Abs(target - shown) / 0.5;
		Show();
	}

	public void ChangeDelta(double delta)
	{
		ChangeTo(target + delta);
	}

	public double Target()
	{
		return target;
	}

	public void Update()
	{
		if (shown == target)
			return;
		double step = speed * Time.deltaTime;
		shown = Math.Abs(target - shown) <= step ? target : shown + Math.Sign(target - shown) * step;
		Show();
	}

	void Show()
	{
		texts.RemoveAll(t => !t);
		foreach (Text text in texts)
			text.text = shown.ToString(format, CultureInfo.InvariantCulture);
	}
}
}
