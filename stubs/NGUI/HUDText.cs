// Stand-in for NGUI's HUD Text add-on: each Add shows the text as a child label, which stays for its
// duration and then one second more while it would fade, and is then removed.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public UIFont font;

	class Entry
	{
		public float time;
		public float stay;
		public UILabel label;
	}

	List<Entry> mList = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration)
	{
		GameObject go = new GameObject("HUDText");
		go.layer = gameObject.layer;
		Transform t = go.transform;
		t.parent = transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		Entry ne = new Entry();
		ne.time = Time.time;
		ne.stay = stayDuration;
		ne.label = go.AddComponent<UILabel>();
		ne.label.font = font;
		ne.label.text = obj != null ? obj.ToString() : "";
		ne.label.color = c;
		mList.Add(ne);
	}

	void Update()
	{
		for (int i = mList.Count - 1; i >= 0; --i)
		{
			Entry ent = mList[i];
			if (Time.time - ent.time < ent.stay + 1f) continue;
			mList.RemoveAt(i);
			if (ent.label != null) Destroy(ent.label.gameObject);
		}
	}
}
