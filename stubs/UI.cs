// Stand-in for Unity's UI package: texts, images, sliders and buttons with their click events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private readonly List<Action> _listeners = new List<Action>();

		public void AddListener(Action call) => _listeners.Add(call);

		public void Invoke() => Array.ForEach(_listeners.ToArray(), call => call());
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}

	public class Slider : MonoBehaviour
	{
		private float _value;

		public float minValue, maxValue = 1;

		/// <summary>
		/// Setting value clamps it but raises no event here, unlike Unity's Slider, which fires
		/// onValueChanged.
		/// </summary>
		public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();

		internal override Object Clone()
		{
			var button = (Button)base.Clone();
			button.onClick = new UnityEvent();
			return button;
		}
	}

	public class CanvasScaler : MonoBehaviour
	{
	}
}
