// Stand-in for Unity's UI, not the UI: text, images and buttons as the scripts use them.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public float fillAmount = 1;
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Button : Component
	{
		public bool interactable = true;
		public readonly ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public Image image { get { return GetComponent<Image> (); } }

		// What the scene wires to the button; Engine.Click calls it.
		public class ButtonClickedEvent
		{
			internal readonly List<Action> listeners = new List<Action> ();

			public void AddListener (Action call)
			{
				listeners.Add (call);
			}
		}
	}
}
