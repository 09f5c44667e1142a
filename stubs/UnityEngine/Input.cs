// Stand-in for the Unity engine (UnityEngine.Input): keyboard, mouse and touch state that the host sets; nothing is read
// from a real device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host sets the held state (SetKey, SetMouseButton, SetTouches, mousePosition, mouseScrollDelta) and the engine
	/// calls BeginFrame at the start of each frame. GetKeyDown (and the mouse Down / Up) are true during the frame
	/// whose BeginFrame saw the key go down / up since the previous BeginFrame; a press and release between two frames
	/// gives both in the same frame. mouseScrollDelta lasts one frame: a frame begun without a new value resets it to zero.
	/// Touches set with SetTouches are seen as given in the next frame; in later frames without a new SetTouches, Began
	/// and Moved touches turn Stationary and Ended or Canceled ones are removed.
	/// </summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysPressedSinceFrame = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		static readonly HashSet<int> buttonsPressedSinceFrame = new HashSet<int>();
		static readonly HashSet<int> buttonsReleasedSinceFrame = new HashSet<int>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<int> buttonsUp = new HashSet<int>();

		static Touch[] currentTouches = new Touch[0];
		static bool touchesFresh;

		static Vector2 scrollDelta;
		static bool scrollFresh;

		/// <summary>
		/// Pointer position in screen pixels, (0, 0) at the bottom left; set by the host.
		/// </summary>
		public static Vector3 mousePosition { get; set; }

		/// <summary>
		/// Wheel movement of this frame (y: up is positive). Set by the host; cleared by the next BeginFrame unless set
		/// again.
		/// </summary>
		public static Vector2 mouseScrollDelta
		{
			get { return scrollDelta; }
			set
			{
				scrollDelta = value;
				scrollFresh = true;
			}
		}

		// ---- host side ----

		/// <summary>
		/// Host: holds or releases a key.
		/// </summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				if (keysHeld.Add(key))
				{
					keysPressedSinceFrame.Add(key);
				}
			}
			else
			{
				keysHeld.Remove(key);
			}
		}

		/// <summary>
		/// Host: holds or releases a mouse button (0 left, 1 right, 2 middle).
		/// </summary>
		public static void SetMouseButton(int button, bool held)
		{
			if (held)
			{
				if (buttonsHeld.Add(button))
				{
					buttonsPressedSinceFrame.Add(button);
				}
			}
			else if (buttonsHeld.Remove(button))
			{
				buttonsReleasedSinceFrame.Add(button);
			}
		}

		/// <summary>
		/// Host: the touches of the coming frame (none: no finger on the screen).
		/// </summary>
		public static void SetTouches(params Touch[] touches)
		{
			currentTouches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
			touchesFresh = true;
		}

		/// <summary>
		/// Engine: called at the start of each frame; turns the changes since the previous call into this frame's
		/// down/up edges and ages one-frame state (scroll delta, touch phases).
		/// </summary>
		public static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.UnionWith(keysPressedSinceFrame);
			keysPressedSinceFrame.Clear();

			buttonsDown.Clear();
			buttonsDown.UnionWith(buttonsPressedSinceFrame);
			buttonsUp.Clear();
			buttonsUp.UnionWith(buttonsReleasedSinceFrame);
			buttonsPressedSinceFrame.Clear();
			buttonsReleasedSinceFrame.Clear();

			if (scrollFresh)
			{
				scrollFresh = false;
			}
			else
			{
				scrollDelta = Vector2.zero;
			}

			if (touchesFresh)
			{
				touchesFresh = false;
			}
			else if (currentTouches.Length > 0)
			{
				List<Touch> aged = new List<Touch>(currentTouches.Length);
				foreach (Touch t in currentTouches)
				{
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
					{
						continue;
					}
					Touch still = t;
					still.phase = TouchPhase.Stationary;
					aged.Add(still);
				}
				currentTouches = aged.ToArray();
			}
		}

		/// <summary>
		/// Host / engine: releases everything and clears the pointer, wheel and touches.
		/// </summary>
		public static void Reset()
		{
			keysHeld.Clear();
			keysPressedSinceFrame.Clear();
			keysDown.Clear();
			buttonsHeld.Clear();
			buttonsPressedSinceFrame.Clear();
			buttonsReleasedSinceFrame.Clear();
			buttonsDown.Clear();
			buttonsUp.Clear();
			currentTouches = new Touch[0];
			touchesFresh = false;
			scrollDelta = Vector2.zero;
			scrollFresh = false;
			mousePosition = Vector3.zero;
		}

		// ---- game side ----

		public static bool GetKey(KeyCode key)
		{
			return keysHeld.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return buttonsHeld.Contains(button);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttonsDown.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return buttonsUp.Contains(button);
		}

		public static int touchCount
		{
			get { return currentTouches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			if (index < 0 || index >= currentTouches.Length)
			{
				throw new ArgumentException("Index out of bounds.");
			}
			return currentTouches[index];
		}
	}
}
