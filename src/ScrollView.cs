using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pages through the objects in pages, which sit under itemRoot: SetScrollIndex moves itemRoot so
/// that the indexed page comes to this object's position, the view's centre. While it moves, the
/// panel above gets OnMsgScroll every frame, and OnMsgScrollEnd once it stops, each with this
/// object.
/// </summary>
public class ScrollView : MonoBehaviour
{
	public List<GameObject> pages = new List<GameObject>();
	public GameObject itemRoot;

	private int scrollIndex;
	private bool moving;
	private Vector3 from;
	private Vector3 to;
	private float elapsed;
	private float duration;

	/// <summary>
	/// The page the view shows or is moving to.
	/// </summary>
	public int GetScrollIndex()
	{
		return scrollIndex;
	}

	/// <summary>
	/// The index is clamped to the pages there are. With seconds of 0 or less the move is done at
	/// once and OnMsgScrollEnd is sent before this returns.
	/// </summary>
	public void SetScrollIndex(int index, float seconds)
	{
		scrollIndex = Mathf.Clamp(index, 0, Mathf.Max(0, pages.Count - 1));

		from = itemRoot.transform.position;
		to = from;
		if (scrollIndex < pages.Count)
		{
			Vector3 offset = transform.position - pages[scrollIndex].transform.position;
			offset.z = 0f;
			to = from + offset;
		}

		elapsed = 0f;
		duration = seconds;
		moving = true;
		if (seconds <= 0f)
			Move();
	}

	void Update()
	{
		if (moving)
		{
			elapsed += Time.deltaTime;
			Move();
		}
	}

	private void Move()
	{
		// Eases out: fast at first, slowing down onto the page.
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		itemRoot.transform.position = Vector3.Lerp(from, to, 1f - (1f - t) * (1f - t));

		if (t < 1f)
		{
			SendToPanel("OnMsgScroll");
			return;
		}

		moving = false;
		SendToPanel("OnMsgScrollEnd");
	}

	private void SendToPanel(string message)
	{
		MonoBehaviour panel = gameObject.GetHandlerTypedInHierachy<ScenePanel>();
		if (null != panel)
			panel.SendMessage(message, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
