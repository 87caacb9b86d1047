using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scroller whose panel holds the items side by side, padding.x apart, and snaps to the nearest one.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
	public GameObject scrollPanel;
	public GameObject[] items;
	public Vector2 padding;
	public float selectedSize = 1;
	public GameObject selectedItem;
	public event System.Action<GameObject> OnSelect;

	Vector3 itemScale;

	public static ScrollRectSnap Create(List<GameObject> items, Canvas canvas, Vector3 itemScale)
	{
		GameObject g = new GameObject("ScrollRectSnap");
		g.transform.parent = canvas.transform;
		ScrollRectSnap snap = g.AddComponent<ScrollRectSnap>();
		snap.scrollPanel = new GameObject("ScrollPanel");
		snap.scrollPanel.transform.parent = g.transform;
		snap.items = items.ToArray();
		snap.itemScale = itemScale;
		foreach (GameObject item in snap.items)
		{
			item.transform.parent = snap.scrollPanel.transform;
			item.transform.localScale = itemScale;
			item.SetActive(true);
		}
		return snap;
	}

	/// <summary>
	/// Moves the panel by x, as a drag would; it snaps again on the next frames.
	/// </summary>
	public void Drag(float x)
	{
		scrollPanel.transform.localPosition += new Vector3(x, 0);
	}

	void Update()
	{
		Vector3 pos = scrollPanel.transform.localPosition;
		int nearest = System.Math.Clamp((int)System.Math.Round(-pos.x / padding.x), 0, items.Length - 1);
		float ease = System.Math.Min(1, 10 * Time.deltaTime);
		pos.x += (-nearest * padding.x - pos.x) * ease;
		scrollPanel.transform.localPosition = pos;
		for (int a = 0; a < items.Length; a++)
		{
			items[a].transform.localPosition = new Vector2(a * padding.x, 0);
			Vector3 size = a == nearest ? itemScale * selectedSize : itemScale;
			items[a].transform.localScale = Vector3.Lerp(items[a].transform.localScale, size, ease);
		}
		if (items[nearest] != selectedItem)
		{
			selectedItem = items[nearest];
			OnSelect?.Invoke(selectedItem);
		}
	}
}
