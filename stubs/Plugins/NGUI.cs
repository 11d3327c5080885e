// Stand-in for the NGUI widgets the scripts use: they hold their values; there is no drawing.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour { public float alpha = 1f; }
public class UILabel : UIWidget { public string text = ""; }
public class UISprite : UIWidget { public string spriteName = ""; }
public class UIPanel : MonoBehaviour { public float alpha = 1f; }
public class UISlider : MonoBehaviour { public float value = 1f; }
public class UIPopupList : MonoBehaviour { public string value = ""; }
public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected;
}

public class UITextList : MonoBehaviour
{
	public readonly List<string> lines = new List<string>();
	public void Add(string text) { lines.Add(text); }
}

/// <summary>Calls a method of a script by name, private ones included.</summary>
public class EventDelegate
{
	MonoBehaviour target;
	string methodName;
	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }
	public void Set(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }
	public void Execute() { if (target) Engine.Send(target, methodName); }
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToList()) if (d != null) d.Execute();
	}
	/// <summary>Two delegates to the same method of the same script are equal, so a list holds it once.</summary>
	public override bool Equals(object obj)
	{
		return obj is EventDelegate d && ReferenceEquals(d.target, target) && d.methodName == methodName;
	}
	public override int GetHashCode() { return methodName == null ? 0 : methodName.GetHashCode(); }
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick() { if (enabled) EventDelegate.Execute(onClick); }
}

/// <summary>Toggles of one group (non-zero) are exclusive; a change runs onChange.</summary>
public class UIToggle : MonoBehaviour
{
	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool state;
	public bool value
	{
		get { return state; }
		set
		{
			if (state == value) return;
			if (value && group != 0)
				foreach (UIToggle t in FindObjectsOfType<UIToggle>())
					if (t != this && t.group == group) t.value = false;
			state = value;
			EventDelegate.Execute(onChange);
		}
	}
	void OnClick() { if (enabled) value = group != 0 || !value; }
}

/// <summary>Lists its children and lines them up in a column.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 100f;
	public List<Transform> GetChildList()
	{
		return transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToList();
	}
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++) list[i].localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public void ResetToBeginning() { transform.localScale = from; }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
	public static void Destroy(Object obj)
	{
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
