// Stands in for the NGUI UI toolkit (3.x): buttons, toggles, progress bars, grids, tables, scroll views.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer { }

public class UIButton : UIButtonColor
{
	public bool isEnabled { get; set; } = true;
}

public class UIToggle : UIWidgetContainer
{
	bool bValue;
	public bool value { get { return bValue; } set { Set(value); } }
	// no listeners are hooked in the stand-in, so notify changes nothing
	public void Set(bool state, bool notify = true) { bValue = state; }
}

public class UIProgressBar : UIWidgetContainer
{
	float fValue = 1f;
	public float value { get { return fValue; } set { fValue = Math.Clamp(value, 0f, 1f); } }
}

public class UISlider : UIProgressBar { }

public class UIGrid : UIWidgetContainer
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;	// 0 = one line
	bool bReposition;
	public bool repositionNow { set { if (value) bReposition = true; } }

	void Start() { Reposition(); }
	void Update() { if (bReposition) Reposition(); }

	// active children in cells left to right, lines downwards
	void Reposition()
	{
		bReposition = false;
		int x = 0, y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeSelf) continue;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; y++; }
		}
	}
}

public class UITable : UIWidgetContainer
{
	public int columns;	// 0 = one row
	public Vector2 padding;
	bool bReposition;
	public bool repositionNow { set { if (value) bReposition = true; } }

	void Start() { Reposition(); }
	void Update() { if (bReposition) Reposition(); }

	// active children in rows of `columns`, each column as wide and each row as high as its largest widget
	void Reposition()
	{
		bReposition = false;
		List<Transform> lst = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) lst.Add(transform.GetChild(i));
		if (lst.Count == 0) return;
		int iCols = columns > 0 ? columns : lst.Count;
		float[] arW = new float[iCols], arH = new float[(lst.Count + iCols - 1) / iCols], arCW = new float[lst.Count], arCH = new float[lst.Count];
		for (int i = 0; i < lst.Count; i++)
		{
			UIWidget w = lst[i].GetComponent<UIWidget>();
			if (w != null) { arCW[i] = w.width; arCH[i] = w.height; }
			arW[i % iCols] = Math.Max(arW[i % iCols], arCW[i]);
			arH[i / iCols] = Math.Max(arH[i / iCols], arCH[i]);
		}
		float fX = 0f, fY = 0f;
		for (int i = 0; i < lst.Count; i++)
		{
			if (i % iCols == 0) { fX = 0f; if (i > 0) fY += arH[i / iCols - 1] + padding.y * 2f; }
			lst[i].localPosition = new Vector3(fX + padding.x + arCW[i] / 2f, -(fY + padding.y + arCH[i] / 2f), lst[i].localPosition.z);
			fX += arW[i % iCols] + padding.x * 2f;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 v3Moved;	// moved since the start

	// moves the content; the panel's clip offset follows the other way
	public virtual void MoveRelative(Vector3 relative)
	{
		transform.localPosition = transform.localPosition + relative;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset = new Vector2(panel.clipOffset.x - relative.x, panel.clipOffset.y - relative.y);
		v3Moved = v3Moved + relative;
	}

	public void ResetPosition() { MoveRelative(v3Moved * -1f); }
}

public class UIDragScrollView : MonoBehaviour { }
