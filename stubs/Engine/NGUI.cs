// Stand-in for the UI toolkit (NGUI): widgets, layout, tweens, event delegates, buttons, the UI root and camera with input dispatch.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : Object { }

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;

	public float alpha { get => color.a; set => color.a = value; }
	public Vector2 localSize => new Vector2(width, height);

	public void ResizeCollider()
	{
		var box = GetComponent<BoxCollider>();
		if (box != null)
			box.size = new Vector3(width, height, box.size.z);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public UIAtlas atlas;
}

// Cells from the grid's origin: left to right then down (Horizontal) or top to bottom then right (Vertical).
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement;
	public float cellWidth = 200, cellHeight = 200;
	public int maxPerLine;
	public bool hideInactive = true;

	void Start() => Reposition();

	public void Reposition()
	{
		int i = 0;
		foreach (var t in transform.children)
		{
			if (hideInactive && !t.gameObject.activeSelf)
				continue;
			int along = maxPerLine > 0 ? i % maxPerLine : i, line = maxPerLine > 0 ? i / maxPerLine : 0;
			if (arrangement == Arrangement.Vertical)
				(along, line) = (line, along);
			t.localPosition = new Vector3(along * cellWidth, -line * cellHeight, t.localPosition.z);
			i++;
		}
	}
}

// Stacks the active children top to bottom, each as tall as its active widgets reach (widgets centred on their objects).
public class UITable : MonoBehaviour
{
	/// <summary>
	/// Here columns and padding.x are never read, so children always stack in a single column.
	/// NGUI's UITable wraps children into that many columns when columns is above zero.
	/// </summary>
	public int columns;
	public Vector2 padding;

	public void Reposition()
	{
		float y = 0, unit = transform.lossyScale.y;
		foreach (var t in transform.children)
		{
			if (!t.gameObject.activeSelf || unit == 0)
				continue;
			float top = 0, bottom = 0;
			bool any = false;
			foreach (var w in t.GetComponentsInChildren<UIWidget>())
			{
				float mid = (w.transform.position.y - t.position.y) / unit, half = w.height / 2f * w.transform.lossyScale.y / unit;
				top = any ? Mathf.Max(top, mid + half) : mid + half;
				bottom = any ? Mathf.Min(bottom, mid - half) : mid - half;
				any = true;
			}
			y -= padding.y;
			t.localPosition = new Vector3(t.localPosition.x, y - top, t.localPosition.z);
			y -= top - bottom + padding.y;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 start;
	bool hasStart;

	void Awake()
	{
		start = transform.localPosition;
		hasStart = true;
	}

	public void ResetPosition()
	{
		if (!hasStart)
			Awake();
		transform.localPosition = start;
	}
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string text = "";

	public string value
	{
		get => text;
		set
		{
			text = value ?? "";
			if (label != null)
				label.text = text;
		}
	}
}

// Enabled, it advances its factor by deltaTime / duration each frame; at the end it disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public AnimationCurve animationCurve = new AnimationCurve();
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	public float tweenFactor { get => factor; set => factor = Mathf.Clamp01(value); }

	void Update()
	{
		factor += duration > 0 ? Time.deltaTime / duration : 1;
		if (factor < 1)
		{
			Sample(factor, false);
			return;
		}
		factor = 1;
		enabled = false;
		Sample(1, true);
		EventDelegate.Execute(onFinished);
	}

	public void PlayForward() => enabled = true;

	public void ResetToBeginning()
	{
		factor = 0;
		Sample(0, false);
	}

	public void Sample(float factor, bool isFinished) => OnUpdate(animationCurve.Evaluate(factor), isFinished);

	protected abstract void OnUpdate(float factor, bool isFinished);

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		var t = go.GetComponent<T>() ?? go.AddComponent<T>();
		t.duration = duration;
		t.factor = 0;
		t.enabled = true;
		return t;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f, bool isFinished) => transform.localScale = from * (1 - f) + to * f;
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1;

	protected override void OnUpdate(float f, bool isFinished)
	{
		var own = GetComponent<UIWidget>();
		foreach (var w in own != null ? new[] { own } : GetComponentsInChildren<UIWidget>())
			w.alpha = from * (1 - f) + to * f;
	}
}

// Enabled, it eases localPosition toward target and disables itself on arrival.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10;

	void Update()
	{
		var p = Vector3.Lerp(transform.localPosition, target, 1 - (float)System.Math.Exp(-strength * Time.deltaTime));
		if (Vector3.Distance(p, target) < 0.5f)
		{
			p = target;
			enabled = false;
		}
		transform.localPosition = p;
	}
}

// A callback, or a method of a target script called by name: with no argument, or with the clicked object (`current`) if it takes a GameObject.
public class EventDelegate
{
	public delegate void Callback();

	public static GameObject current;
	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	readonly Callback callback;

	public EventDelegate(Callback call) => callback = call;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	internal EventDelegate Clone(MonoBehaviour newTarget) => callback != null ? new EventDelegate(callback) { oneShot = oneShot } : new EventDelegate(newTarget, methodName) { oneShot = oneShot };

	public void Execute()
	{
		if (callback != null)
			callback();
		else if (target == null)
			Debug.LogWarning("EventDelegate: no target for " + methodName);
		else if (SceneRunner.Method(target.GetType(), methodName, typeof(GameObject)) == null)
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "() or " + methodName + "(GameObject)");
		else
			SceneRunner.Call(target, methodName, current, typeof(GameObject));
	}

	public static void Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
	{
		if (!list.Exists(d => d.callback == callback))
			list.Add(new EventDelegate(callback) { oneShot = oneShot });
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; list != null && i < list.Count; i++)
		{
			var d = list[i];
			if (d.oneShot)
				list.RemoveAt(i--);
			d.Execute();
		}
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled)
			return;
		EventDelegate.current = gameObject;
		EventDelegate.Execute(onClick);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>(), onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>();

	void OnPress(bool pressed)
	{
		EventDelegate.current = gameObject;
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}

	void OnClick()
	{
		EventDelegate.current = gameObject;
		EventDelegate.Execute(onClick);
	}
}

public static class NGUITools
{
	/// <summary>
	/// The clone keeps the prefab's own local position, rotation and scale under the parent. NGUI's
	/// AddChild resets them to zero, identity and one.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = Object.Instantiate(prefab, parent.transform);
		go.layer = parent.layer;
		return go;
	}
}

// Scales the pixel layout below it to world units: manualHeight pixels span the screen's two units.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 1240;

	/// <summary>
	/// The scale is always 2 / manualHeight, set once on Awake. NGUI's UIRoot also has flexible and
	/// constrained scaling and updates it when the screen size changes.
	/// </summary>
	void Awake() => transform.localScale = Vector3.one * (2f / manualHeight);
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake() => currentCamera = GetComponent<Camera>();

	public static GameObject Click(GameObject go) => Dispatch(go, true, true);
	public static GameObject Press(GameObject go) => Dispatch(go, true, false);
	public static GameObject Release(GameObject go) => Dispatch(go, false, false);

	// Moves the mouse over go, then sends the events to the nearest object at or above it with an enabled collider; returns that object (null if none).
	static GameObject Dispatch(GameObject go, bool press, bool click)
	{
		var p = go.transform.position;
		Input.mousePosition = currentCamera != null ? currentCamera.WorldToScreenPoint(p) : p;
		var t = go.transform;
		while (t != null && !(t.GetComponent<Collider>() is Collider c && c.enabled))
			t = t.parent;
		if (t == null || !t.gameObject.activeInHierarchy)
			return null;
		var hit = t.gameObject;
		if (press)
			hit.SendMessage("OnPress", true);
		if (click || !press)
			hit.SendMessage("OnPress", false);
		if (click)
			hit.SendMessage("OnClick");
		return hit;
	}
}
