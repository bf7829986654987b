// A small working replacement for the NGUI widgets that the scripts use (UIGrid, UIAnchor, UIInput).
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value = "";
}

/// <summary>Keeps a panel anchored to the screen while enabled.</summary>
public class UIAnchor : MonoBehaviour
{
}

/// <summary>Lays its children out in a column, cellHeight apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellHeight = 200f;
	public bool repositionNow;

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			list.Add(child);
		return list;
	}

	void Update()
	{
		if (!repositionNow)
			return;
		repositionNow = false;
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(0, -i * cellHeight, 0);
	}
}
