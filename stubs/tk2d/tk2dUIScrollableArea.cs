// Stand-in for 2D Toolkit's scrolling UI: tk2dUIScrollableArea (Value 0..1 moves contentContainer
// over ContentLength - VisibleAreaLength along its axis and reports the scroll by OnScroll and by
// message), tk2dUIScrollbar (thumb length) and tk2dUIMask (a quad of size at anchor; Build writes
// it into the mesh). No input: a host scrolls with Value or SimulateSwipe.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public enum Axes { XAxis, YAxis }

    public Axes scrollAxes = Axes.YAxis;
    public GameObject contentContainer = null;
    public float swipeScrollingThreshold = 40;
    public GameObject SendMessageTarget = null;
    public string SendMessageOnScrollMethodName = "";
    public event Action<tk2dUIScrollableArea> OnScroll;

    [SerializeField] float contentLength = 1;
    [SerializeField] float visibleAreaLength = 1;
    float percent = 0;

    public bool isSwipeScrollingInProgress { get; private set; }

    public float ContentLength { get { return contentLength; } set { contentLength = value; SetContentPosition(); } }
    public float VisibleAreaLength { get { return visibleAreaLength; } set { visibleAreaLength = value; SetContentPosition(); } }

    public float Value
    {
        get { return percent; }
        set
        {
            value = Mathf.Clamp01(value);
            if (value == percent) return;
            percent = value;
            if (OnScroll != null) OnScroll(this);
            SetContentPosition();
            if (SendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnScrollMethodName))
                SendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this, SendMessageOptions.RequireReceiver);
        }
    }

    // Host: a finger drags the content to the given Value; the scroll is reported as a swipe.
    public void SimulateSwipe(float value)
    {
        isSwipeScrollingInProgress = true;
        Value = value;
        isSwipeScrollingInProgress = false;
    }

    void SetContentPosition()
    {
        if (contentContainer == null) return;
        float pos = Mathf.Max(0, contentLength - visibleAreaLength) * percent;
        Vector3 p = contentContainer.transform.localPosition;
        if (scrollAxes == Axes.XAxis) p.x = -pos; else p.y = pos;
        contentContainer.transform.localPosition = p;
    }
}

public class tk2dUIScrollbar : MonoBehaviour
{
    public float thumbLength = 0;
}

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class tk2dUIMask : MonoBehaviour
{
    public Vector2 size = new Vector2(1, 1);
    public tk2dBaseSprite.Anchor anchor = tk2dBaseSprite.Anchor.MiddleCenter;
    public float depth = 1;

    public void Build()
    {
        int a = (int)anchor;
        Vector2 o = new Vector2(-(a % 3) * 0.5f * size.x, -(a / 3) * 0.5f * size.y);
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] {
            new Vector3(o.x, o.y, depth), new Vector3(o.x + size.x, o.y, depth),
            new Vector3(o.x, o.y + size.y, depth), new Vector3(o.x + size.x, o.y + size.y, depth) };
        mesh.triangles = new int[] { 0, 3, 1, 2, 3, 0 };
        GetComponent<MeshFilter>().mesh = mesh;
    }
}
