// Stand-in for the 2D UI widget library: widgets that keep their text, sprite, texture and colour,
// tweens on unscaled time, the scroll view's spring and centring, and the click trigger.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture2D mainTexture;
}

// Playing enables the tween; it moves on unscaled time and disables itself at the end.
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float tweenFactor;
	public Action onFinished;
	float direction = 1f;

	public void Play ()
	{
		Play (true);
	}

	public void Play (bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void PlayForward ()
	{
		Play (true);
	}

	public void PlayReverse ()
	{
		Play (false);
	}

	public void ResetToBeginning ()
	{
		tweenFactor = direction < 0f ? 1f : 0f;
		Sample (tweenFactor);
	}

	void Update ()
	{
		tweenFactor = Math.Clamp (tweenFactor + direction * Time.unscaledDeltaTime / duration, 0f, 1f);
		Sample (tweenFactor);
		if (tweenFactor == (direction > 0f ? 1f : 0f)) {
			enabled = false;
			if (onFinished != null) {
				onFinished ();
			}
		}
	}

	protected virtual void Sample (float factor)
	{
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample (float factor)
	{
		transform.localPosition = Vector3.Lerp (from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to = Vector3.one;

	protected override void Sample (float factor)
	{
		transform.localScale = Vector3.Lerp (from, to, factor);
	}
}

public class UIScrollView : MonoBehaviour
{
	public Action onDragStarted, onStoppedMoving;
}

// Moves the object's localPosition toward the target each frame, faster with strength, and calls
// onFinished once there.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength;
	public Action onFinished;

	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel> ();
		if (sp == null) {
			sp = go.AddComponent<SpringPanel> ();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		float step = 1f - (float)Math.Exp (-strength * Time.unscaledDeltaTime);
		transform.localPosition = Vector3.Lerp (transform.localPosition, target, step);
		Vector3 left = target - transform.localPosition;
		if (Mathf.Abs (left.x) < 0.1f && Mathf.Abs (left.y) < 0.1f) {
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) {
				onFinished ();
			}
		}
	}
}

// Sits on the grid inside a scroll view. Recenter snaps the scroll view so the child nearest the
// panel's centre is centred, and sets centeredObject.
public class UICenterOnChild : MonoBehaviour
{
	public GameObject centeredObject;

	void OnEnable ()
	{
		Recenter ();
	}

	public void Recenter ()
	{
		Transform scroll = transform.parent;
		float centre = scroll.parent.position.x;
		Transform nearest = null;
		foreach (Transform child in transform.children) {
			if (child.gameObject.activeSelf && (nearest == null || Mathf.Abs (child.position.x - centre) < Mathf.Abs (nearest.position.x - centre))) {
				nearest = child;
			}
		}
		if (nearest != null) {
			scroll.localPosition = new Vector3 (scroll.localPosition.x + centre - nearest.position.x, scroll.localPosition.y, scroll.localPosition.z);
			centeredObject = nearest.gameObject;
		}
	}
}

// Holds the click action the scene gives it; current is this trigger while the action runs.
public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;
	public Action onClick;

	public void OnClick ()
	{
		current = this;
		onClick ();
		current = null;
	}
}
