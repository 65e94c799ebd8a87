// Stand-in for the engine's Animator: a controller is data (states with their sprite frames, and
// bool transitions) that the start program gives. Each frame the animator takes the first
// transition whose bool is true, else advances the clip, and puts the current frame's Sprite on
// the SpriteRenderer of its object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public class State
		{
			public string name, next;
			public string[] frames;
			public float fps;
		}

		public class Transition
		{
			public string from, when, to;
		}

		public List<State> states = new List<State> ();
		public List<Transition> transitions = new List<Transition> ();
		Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite> ();

		// next: the state it goes to when its clip ends; null loops.
		public void AddState (string name, float fps, string next, params string[] frames)
		{
			states.Add (new State { name = name, fps = fps, next = next, frames = frames });
		}

		// from null: from any state.
		public void AddTransition (string from, string when, string to)
		{
			transitions.Add (new Transition { from = from, when = when, to = to });
		}

		internal State Find (string name)
		{
			return states.Find (s => s.name == name);
		}

		internal Sprite SpriteFor (string frame)
		{
			Sprite sprite;
			if (!sprites.TryGetValue (frame, out sprite)) {
				sprites [frame] = sprite = new Sprite { name = frame };
			}
			return sprite;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName (string name)
		{
			return state == name;
		}
	}

	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		RuntimeAnimatorController.State state;
		Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		double time;

		// A new controller starts at its first state.
		public RuntimeAnimatorController runtimeAnimatorController {
			get { return controller; }
			set {
				if (!ReferenceEquals (value, controller)) {
					controller = value;
					bools.Clear ();
					Enter (value == null ? null : value.states [0]);
				}
			}
		}

		public void SetBool (string name, bool value)
		{
			bools [name] = value;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layer)
		{
			return new AnimatorStateInfo { state = state == null ? null : state.name };
		}

		void Enter (RuntimeAnimatorController.State next)
		{
			state = next;
			time = 0;
			Show ();
		}

		void Show ()
		{
			SpriteRenderer renderer = GetComponent<SpriteRenderer> ();
			if (state != null && renderer != null) {
				int index = Math.Min ((int)(time * state.fps + 0.0001), state.frames.Length - 1);
				renderer.sprite = controller.SpriteFor (state.frames [index]);
			}
		}

		internal void Step (float deltaTime)
		{
			if (state == null) {
				return;
			}
			foreach (RuntimeAnimatorController.Transition t in controller.transitions) {
				bool on;
				if ((t.from == null || t.from == state.name) && t.to != state.name && bools.TryGetValue (t.when, out on) && on) {
					Enter (controller.Find (t.to));
					return;
				}
			}
			time += deltaTime;
			if (time * state.fps + 0.0001 >= state.frames.Length) {
				if (state.next != null) {
					Enter (controller.Find (state.next));
					return;
				}
				time -= state.frames.Length / state.fps;
			}
			Show ();
		}
	}
}
