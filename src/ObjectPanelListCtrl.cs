/*
 * Lays out a scrollable list or grid with one slot per data item, and builds real panels only for
 * slots currently in view. SetData first clears the old contents through Init. For each group it
 * takes a pool from a per-prefab recycler map, places one lightweight wrapper per item, and sums
 * the groups' lengths into the scrollable area's content length. OnScroll then walks every
 * wrapper: a visible one gets a panel from its pool, bound to its data, and one out of view loses
 * its panel. Panel clicks come back through OnClick_ObjectPanel and are passed to onClick with the
 * clicked panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPanelListCtrl : MonoBehaviour, IAutoConnecting
{
    [Serializable]
    public class Mask_
    {
        public GameObject gameObject;
        [Serializable]
        public class Gradient_
        {
            public GameObject gameObject;
            private tk2dSlicedSprite _slicedSprite;
            public tk2dSlicedSprite slicedSprite
            {
                get
                {
                    if (null == _slicedSprite)
                    {
                        _slicedSprite = gameObject.GetComponent<tk2dSlicedSprite>();
                    }
                    return _slicedSprite;
                }
            }
        }
        public Gradient_ gradient;

        private tk2dUIMask _uIMask;
        public tk2dUIMask uIMask
        {
            get
            {
                if (null == _uIMask)
                {
                    _uIMask = gameObject.GetComponent<tk2dUIMask>();
                }
                return _uIMask;
            }
        }
    }
    [Serializable]
    public class ScrollableArea_
    {
        public GameObject gameObject;
        [Serializable]
        public class Content_
        {
            public GameObject gameObject;
        }
        public Content_ content;

        private tk2dUIScrollableArea _uIScrollableArea;
        public tk2dUIScrollableArea uIScrollableArea
        {
            get
            {
                if (null == _uIScrollableArea)
                {
                    _uIScrollableArea = gameObject.GetComponent<tk2dUIScrollableArea>();
                }
                return _uIScrollableArea;
            }
        }
        private tk2dUIItem _uIItem;
        public tk2dUIItem uIItem
        {
            get
            {
                if (null == _uIItem)
                {
                    _uIItem = gameObject.GetComponent<tk2dUIItem>();
                }
                return _uIItem;
            }
        }
    }
    [Serializable]
    public class Thumb_
    {
        public GameObject gameObject;

        private tk2dUIScrollbar _uIScrollbar;
        public tk2dUIScrollbar uIScrollbar
        {
            get
            {
                if (null == _uIScrollbar)
                {
                    _uIScrollbar = gameObject.GetComponent<tk2dUIScrollbar>();
                }
                return _uIScrollbar;
            }
        }
        private tk2dUIItem _uIItem;
        public tk2dUIItem uIItem
        {
            get
            {
                if (null == _uIItem)
                {
                    _uIItem = gameObject.GetComponent<tk2dUIItem>();
                }
                return _uIItem;
            }
        }
    }

    public Mask_[] masks;
    public ScrollableArea_ scrollableArea;
    public Thumb_ thumb;

    public Color colorMaskGradient;

    /// <summary>
    /// Describes one group for the list overload of SetData. leading is space before the group and
    /// margin is space after it. weight is the number of panels across each row when scrolling on
    /// Y, or down each column when scrolling on X.
    /// </summary>
    public class Parameter
    {
        public System.Collections.IEnumerable datas { get; set; }
        public ObjectPanel prefabObjectPanel { get; set; }
        public Vector2 panelArea { get; set; }
        public int weight { get; set; }
        public float leading { get; set; }
        public float margin { get; set; }

        public object userData { get; set; }
    }

    /// <summary>
    /// When false, the thumb stays hidden even if the content overflows.
    /// </summary>
    public bool showThumb = true;
    public bool showGradient = true;

    //---------------------------
    // For Callback Interface
    //---------------------------
    public Action<ObjectPanel> onClick;

    //---------------------------
    // For Callback Interface
    //---------------------------
    public Action<ObjectPanel> onBuild;

    //---------------------------
    // For Recycling
    //---------------------------
    public ObjectRecycler recycleObjectPanelWrapper;
    /// <summary>
    /// One pool per prefab, kept across SetData calls. Init frees the pools but never removes
    /// entries.
    /// </summary>
    private Dictionary<ObjectPanel, MonoBehaviourRecycler<ObjectPanel>> mapRecycleObjectPanel = new Dictionary<ObjectPanel, MonoBehaviourRecycler<ObjectPanel>>();
    /// <summary>
    /// Holds a wrapper for every non-null item of the current data in build order, including
    /// wrappers out of view.
    /// </summary>
    private List<ObjectPanelWrapper> listObjectPanelWrapper = new List<ObjectPanelWrapper>();

    private float lastScrollTick;

    #region Click_tk2dUIItem
    private void OnClick_Container(tk2dUIItem uiItem)
    {

    }
    private void OnClick_ScrollableArea(tk2dUIItem uiItem)
    {

    }
    private void OnClick_Scrollbar(tk2dUIItem uiItem)
    {

    }
    private void OnClick_Thumb(tk2dUIItem uiItem)
    {

    }
    #endregion

    /// <summary>
    /// Returns the pool for a prefab, creating it on first request with the scroll content as
    /// parent, so every panel ends up under the content object.
    /// </summary>
    private MonoBehaviourRecycler<ObjectPanel> GetObjectRecycler(ObjectPanel prefabObjectPanel)
    {
        Common.Diagnostics.Debugger.Assert(null != prefabObjectPanel);

        MonoBehaviourRecycler<ObjectPanel> objectRecycler = null;
        if (mapRecycleObjectPanel.ContainsKey(prefabObjectPanel))
        {
            objectRecycler = mapRecycleObjectPanel[prefabObjectPanel];
        }
        else
        {
            objectRecycler = new MonoBehaviourRecycler<ObjectPanel>();

            objectRecycler.parent = scrollableArea.content.gameObject;
            objectRecycler.objectToRecycle = prefabObjectPanel.gameObject.GetComponent<ObjectPanel>();

            mapRecycleObjectPanel.Add(prefabObjectPanel, objectRecycler);
        }

        return objectRecycler;
    }

    //-------------------------------
    // Callback Functions
    //-------------------------------
    void Awake()
    {
        // The thumb starts hidden until SetData knows whether the content overflows.
        if (null != thumb.gameObject)
        {
            thumb.gameObject.SetActive(false);
        }
        // Gradients are forced off whatever the inspector says, and each mask's gradient object is
        // deactivated to match.
        showGradient = false;

        for (int i = 0; i < masks.Length; ++i)
        {
            masks[i].gradient.gameObject.SetActive(showGradient);
        }
    }

    /// <summary>
    /// Empties the list before new data: pooled panels are freed and wrappers deactivated, so
    /// OnScroll and click lookups cannot reach old wrappers.
    /// </summary>
    private void Init()
    {
        foreach (MonoBehaviourRecycler<ObjectPanel> recycle in mapRecycleObjectPanel.Values)
        {
            recycle.freeAll();
        }

        foreach (var wrapper in listObjectPanelWrapper)
        {
            wrapper.gameObject.SetActive(false);
        }
        listObjectPanelWrapper.Clear();
    }

    /// <summary>
    /// Focuses the wrapper holding this exact object and unfocuses the others. The comparison is by
    /// reference, so pass the same instance that was given to SetData. A null argument leaves all
    /// focus as it was.
    /// </summary>
    public void SetFoucs(object data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < listObjectPanelWrapper.Count; ++i)
        {
            ObjectPanelWrapper wrapper = listObjectPanelWrapper[i];
            if (null == wrapper)
            {
                continue;
            }

            if (data == null || wrapper.data != data)
            {
                wrapper.focus = false;
            }
            else
            {
                wrapper.focus = true;
            }
        }
    }

    /// <summary>
    /// Matches the built panel itself, so only a wrapper whose panel is currently built can gain
    /// focus. Passing null unfocuses every wrapper.
    /// </summary>
    public void SetFoucs(ObjectPanel objectPanel)
    {
        for (int i = 0; i < listObjectPanelWrapper.Count; ++i)
        {
            ObjectPanelWrapper wrapper = listObjectPanelWrapper[i];
            if (null == wrapper)
            {
                continue;
            }

            if (null == wrapper.objectPanel || wrapper.objectPanel != objectPanel)
            {
                wrapper.focus = false;
            }
            else
            {
                wrapper.focus = true;
            }
        }
    }

    /// <summary>
    /// Single-group form: group 0, offset 0, and no leading or margin. onBuild keeps its previous
    /// value.
    /// </summary>
    public void SetData(Parameter parameter, System.Action<ObjectPanel> onClick = null)
    {
        SetData(parameter.datas, parameter.prefabObjectPanel, parameter.weight, onClick);
    }
    public void SetData(System.Collections.IEnumerable datas, ObjectPanel prefabObjectPanel, int weight, System.Action<ObjectPanel> onClick = null)
    {
        Init();

        this.onClick = onClick;

        float length = _SetData(0, datas, prefabObjectPanel, weight);

        scrollableArea.uIScrollableArea.ContentLength = length;

        // The thumb is shown only when the content is longer than the visible area and showThumb
        // allows it.
        bool showThumb = length > scrollableArea.uIScrollableArea.VisibleAreaLength;
        if (!this.showThumb)
        {
            showThumb = false;
        }
        if (null != thumb.gameObject)
        {
            thumb.gameObject.SetActive(showThumb);
        }

        //---------------------------
        // 마우스 휠 스크롤 속도 조정
        //---------------------------
        scrollableArea.uIScrollableArea.swipeScrollingThreshold = Mathf.Min(scrollableArea.uIScrollableArea.swipeScrollingThreshold, scrollableArea.uIScrollableArea.VisibleAreaLength / 5.0f);

        // No panels exist until OnScroll runs, so this call makes the visible items appear.
        OnScroll(scrollableArea.uIScrollableArea);
    }
    /// <summary>
    /// Stacks groups along the scroll axis, each with its own prefab and weight. For example, with
    /// two groups each having leading 10, length 200 and margin 5: the first group starts at 10,
    /// the second at 225, and the content length is 430.
    /// </summary>
    public void SetData(List<Parameter> parameters, System.Action<ObjectPanel> onClick = null, System.Action<ObjectPanel> onBuild = null)
    {
        Init();

        this.onClick = onClick;
        this.onBuild = onBuild;

        float offset = 0f;
        for (int i = 0; i < parameters.Count; ++i)
        {
            Parameter param = parameters[i];

            offset += param.leading;
            // The offset passed in is where this group starts, after its leading. i is used only
            // in wrapper names.
            offset += _SetData(i, param.datas, param.prefabObjectPanel, param.weight, offset);
            offset += param.margin;
        }

        scrollableArea.uIScrollableArea.ContentLength = offset;

        bool showThumb = (offset > scrollableArea.uIScrollableArea.VisibleAreaLength);
        if (!this.showThumb)
        {
            showThumb = false;
        }
        if (null != thumb.gameObject)
        {
            thumb.gameObject.SetActive(showThumb);
        }


        if (showThumb && null != thumb.gameObject)
        {
            tk2dSlicedSprite slicedSprite = thumb.gameObject.GetComponentInChildren<tk2dSlicedSprite>();
            if (slicedSprite != null)
            {
                // The thumb is sized in proportion to the visible share of the content. For
                // example, a visible length of 300 and content of 600 give a factor of 0.5 and a
                // thumb length of 150.
                float compressionFactor = Mathf.Min(1.0f, scrollableArea.uIScrollableArea.VisibleAreaLength / offset);

                slicedSprite.dimensions = new Vector2(slicedSprite.dimensions.x, scrollableArea.uIScrollableArea.VisibleAreaLength * compressionFactor);
                if (null != thumb.gameObject)
                {
                    thumb.uIScrollbar.thumbLength = slicedSprite.dimensions.y;
                    scrollableArea.uIScrollableArea.Value = scrollableArea.uIScrollableArea.Value;
                }
            }
        }

        OnScroll(scrollableArea.uIScrollableArea);
    }

    /// <summary>
    /// Builds a wrapper per non-null item and returns the group's length along the scroll axis.
    /// Null items take no index, so positions stay contiguous.
    /// </summary>
    private float _SetData(int group, System.Collections.IEnumerable datas, ObjectPanel prefabObjectPanel, int weight, float offset = 0f)
    {
        MonoBehaviourRecycler<ObjectPanel> recycleObjectPanel = GetObjectRecycler(prefabObjectPanel);

        int numElements = 0;
        foreach (var data in datas)
        {
            if (null == data)
            {
                continue;
            }
            if (null == recycleObjectPanel)
            {
                continue;
            }

            ObjectPanelWrapper panelWrapper = _BuildObjectPanelWrapper(group, recycleObjectPanel, numElements, data, weight, offset);
            listObjectPanelWrapper.Add(panelWrapper);
            ++numElements;
        }

        // The length is the row or column count, rounded up, times the cell size. For example, 7
        // items with weight 3 give (7+2)/3 = 3 rows, so 3 × bounds.y. weight must be at least 1
        // because it is a divisor. The length stays 0 without a prefab.
        float contentLength = 0f;
        if (null != prefabObjectPanel)
        {
            if (scrollableArea.uIScrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.XAxis)
            {
                contentLength = ((numElements + weight - 1) / weight) * prefabObjectPanel.bounds.x;
            }
            else if (scrollableArea.uIScrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.YAxis)
            {
                contentLength = ((numElements + weight - 1) / weight) * prefabObjectPanel.bounds.y;
            }
        }

        return contentLength;
    }

    /// <summary>
    /// Positions a free wrapper and records its data and pool without building a panel. objectPanel
    /// is reset so OnScroll decides when to create one.
    /// </summary>
    private ObjectPanelWrapper _BuildObjectPanelWrapper(int group, MonoBehaviourRecycler<ObjectPanel> recycleObjectPanel, int index, object data, int weight, float offset = 0f)
    {
        Vector3 position = Vector3.zero;

        // On X, index / weight is the column, shifted right by offset, and index % weight is the
        // row, centred on y 0. With weight 3, index 3 sits at +bounds.y, index 4 at 0, and index 5
        // at -bounds.y.
        if (scrollableArea.uIScrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.XAxis)
        {
            position = new Vector3(
                ((index / weight) * recycleObjectPanel.objectToRecycle.bounds.x) + offset,
                ((weight * 0.5f) - 0.5f - (index % weight)) * recycleObjectPanel.objectToRecycle.bounds.y,
                0f);
        }
        else // (scrollableArea.uIScrollableArea.scrollAxes == tk2dUIScrollableArea.Axes.YAxis)
        {
            // On Y, index % weight is the column, centred on x 0, and rows grow downward, so
            // offset is subtracted. With weight 3, index 4 lands at x 0, y -bounds.y - offset.
            position = new Vector3(
                ((index % weight) - (weight * 0.5f) + 0.5f) * recycleObjectPanel.objectToRecycle.bounds.x,
                ((-(index / weight)) * recycleObjectPanel.objectToRecycle.bounds.y) - offset,
                0f);
        }

        // data.ToString() needs non-null data; _SetData skips null items.
        string name = string.Format("item_{0}_{1}[{2}]", group, index, data.ToString());

        GameObject go = recycleObjectPanelWrapper.nextFree;
        go.name = name;

        ObjectPanelWrapper wrapper = go.GetComponent<ObjectPanelWrapper>();

        go.transform.localPosition = position;
        wrapper.data = data;
        wrapper.recycleObjectPanel = recycleObjectPanel;
        wrapper.objectPanel = null;
        wrapper.focus = false;
        Util.SetLayer(wrapper.gameObject, gameObject.layer);

        return wrapper;
    }

    /// <summary>
    /// A wrapper in view without a panel gets one. A wrapper out of view has its panel deactivated
    /// and its reference cleared. Wrappers already showing a panel are left alone, so DataBinding
    /// runs once per appearance.
    /// </summary>
    private void OnScroll(tk2dUIScrollableArea scrollableArea)
    {
        // Remembers when a swipe was last seen, so that a click arriving right after it can be
        // ignored.
        if (scrollableArea.isSwipeScrollingInProgress)
        {
            lastScrollTick = Time.time;
        }

        for (int i = 0; i < listObjectPanelWrapper.Count; ++i)
        {
            ObjectPanelWrapper wrapper = listObjectPanelWrapper[i];

            if (wrapper.IsVisible(scrollableArea))
            {
                if (null == wrapper.objectPanel)
                {
                    wrapper.objectPanel = _BuildObjectPanel(wrapper);
                }
            }
            else
            {
                if (null != wrapper.objectPanel)
                {
                    wrapper.objectPanel.gameObject.SetActive(false);
                    wrapper.objectPanel = null;
                }
            }
        }
    }

    /// <summary>
    /// Takes a pooled panel and binds the wrapper's data. It places the panel at the wrapper's
    /// origin with unit scale and routes its click here by method name, so renaming
    /// OnClick_ObjectPanel breaks clicks. onBuild runs last.
    /// </summary>
    private ObjectPanel _BuildObjectPanel(ObjectPanelWrapper wrapper)
    {
        object data = wrapper.data;

        ObjectPanel objectPanel = wrapper.recycleObjectPanel.nextFree;
        if (null != objectPanel.uiItem)
        {
            objectPanel.uiItem.InternalSetIsChildOfAnotherUIItem(true);
        }

        objectPanel.data = data;
        objectPanel.DataBinding(data);

        objectPanel.transform.parent = wrapper.transform;
        objectPanel.transform.localPosition = Vector3.zero;
        objectPanel.transform.localScale = Vector3.one;
        Util.SetLayer(objectPanel.gameObject, wrapper.gameObject.layer);

        objectPanel.uiItem.sendMessageTarget = gameObject;
        objectPanel.uiItem.SendMessageOnClickMethodName = "OnClick_ObjectPanel";

        if (null != onBuild)
        {
            onBuild(objectPanel);
        }

        return objectPanel;
    }

    public void OnClick_ObjectPanel(tk2dUIItem uiItem)
    {
        // A click less than 0.01 s after the last swipe frame is dropped.
        if (Time.time - lastScrollTick < 0.01f)             // 스크롤 중(나부낌 포함)일 때 클릭 버그 수정
        {
            return;
        }

        // Only wrappers with a built panel can match. An unmatched item is ignored, and onClick is
        // not called for it.
        ObjectPanelWrapper objectPanelWrapper = listObjectPanelWrapper.Find((iter) =>
        {
            return (null != iter.objectPanel ? iter.objectPanel.uiItem.Equals(uiItem) : false);
        });

        if (null == objectPanelWrapper)
        {
            return;
        }

        if (null != onClick)
        {
            onClick(objectPanelWrapper.objectPanel);
        }
    }
}
