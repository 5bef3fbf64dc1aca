/*
 * Sets up a two-axis tk2d scroll view around a content object whose size comes from a
 * ScrollableContentsSize, and frames that view with four mask objects. Build has to run first. It
 * parents the size object under the contents, points both scroll areas at the same content
 * container, copies the size into their ContentLength values, and then lays out the masks.
 * MakeVisible later uses those ContentLength values to scroll so that a given object sits near the
 * middle of the view. The masks and scrollAreas arrays are indexed by the MaskDir and Axis
 * ordinals, so their inspector order must match those enums.
 */
using UnityEngine;

// 이 클래스는 Scroll Bar에 붙이는것이 아니라 Scroll Bar의 부모에 붙여야합니다.
public class ScrollableContentsPanel : MonoBehaviour, IAutoConnecting
{
    /// <summary>
    /// The ordinals index masks, so masks needs at least four entries, in the order Top, Bottom,
    /// Left, Right.
    /// </summary>
    private enum MaskDir
    {
        Top,
        Bottom,
        Left,
        Right,
    }

    /// <summary>
    /// The ordinals index scrollableArea.scrollAreas: element 0 is the horizontal area and element
    /// 1 is the vertical one.
    /// </summary>
    public enum Axis
    {
        XAxis,
        YAxis,
    }

    /// <summary>
    /// Wraps one mask object. uIMask fetches the tk2dUIMask once and caches it; if the component is
    /// missing, the lookup repeats on every access.
    /// </summary>
    [System.Serializable]
    public class Mask_
    {
        public GameObject gameObject;

        // miscellaneous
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

    [System.Serializable]
    public class ScrollableArea_
    {
        public GameObject gameObject;

        [System.Serializable]
        public class Contents_
        {
            public GameObject gameObject;

        }
        public Contents_ contents;

        [System.Serializable]
        public class ScrollArea_
        {
            public GameObject gameObject;

            // miscellaneous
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
        }
        /// <summary>
        /// Indexed by Axis. After Build, both entries share contents as their content container.
        /// </summary>
        public ScrollArea_[] scrollAreas;

        // miscellaneous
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

    // miscellaneous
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
    public ScrollableContentsSize contentsSize;

    private void OnClick_ScrollableSpritePanel(tk2dUIItem uiItem)
    {
    }

    private void OnClick_Scrollable(tk2dUIItem uiItem)
    {
    }

    private void OnClick_ScrollableArea(tk2dUIItem uiItem)
    {
    }

    /// <summary>
    /// Each axis is tested against the band from 25% to 75% of the visible length, measured from
    /// the scroll area's world position. On the y axis that band runs downward. If the content lies
    /// outside the band, the axis Value is moved. The target is the content's fraction along the
    /// content length, pushed away from 0.5 by the visible-to-content ratio.
    /// </summary>
    public void MakeVisible(GameObject content)
    {
        tk2dUIScrollableArea xAreas = scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea;
        tk2dUIScrollableArea yAreas = scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea;

        // visible x 
        if (content.transform.position.x < xAreas.transform.position.x + xAreas.VisibleAreaLength * 0.25f ||
            content.transform.position.x > xAreas.transform.position.x + xAreas.VisibleAreaLength * 0.75f)
        {
            // Worked example: ContentLength 1000, VisibleAreaLength 200, local x 800. value is
            // 0.8, so Value = 0.8 + 0.3 × 0.2 = 0.86.
            float value = (content.transform.localPosition.x / xAreas.ContentLength) * 1.0f;
            xAreas.Value = value + (value - 0.5f) * xAreas.VisibleAreaLength / xAreas.ContentLength;
        }

        // visible y
        if (content.transform.position.y > yAreas.transform.position.y - yAreas.VisibleAreaLength * 0.25f ||
            content.transform.position.y < yAreas.transform.position.y - yAreas.VisibleAreaLength * 0.75f)
        {
            // Content local y grows negative downward, so the result is negated. Example: local y
            // -300, ContentLength 1000, visible length 400. value is 0.3, so Value = 0.3 + (-0.2 ×
            // 0.4) = 0.22.
            float value = (content.transform.localPosition.y / yAreas.ContentLength) * -1.0f;
            yAreas.Value = value + (value - 0.5f) * yAreas.VisibleAreaLength / yAreas.ContentLength;
        }

    }

    /// <summary>
    /// The order of steps matters. BuildMasks reads both ContentLength values, so they must be
    /// assigned before it is called.
    /// </summary>
    public void Build(ScrollableContentsSize contentsSize)
    {
        this.contentsSize = contentsSize;
        contentsSize.transform.parent = scrollableArea.contents.gameObject.transform;

        scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.contentContainer = scrollableArea.contents.gameObject;
        scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.contentContainer = scrollableArea.contents.gameObject;

        scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.ContentLength = contentsSize.size.x;
        scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.ContentLength = contentsSize.size.y;

        BuildMasks();
    }

    /// <summary>
    /// xSize and ySize are the world distances Right−Left and Top−Bottom between the mask anchors.
    /// Top and Bottom are centred at local x = xSize/2, and Left and Right at local y = −ySize/2.
    /// Each mask is then sized to reach past the content and scaled by 1.1. Example with
    /// ContentLength x 1000 and y 800, xSize 300, ySize 200: Top and Bottom get (2000−300, 800−200)
    /// × 1.1 = (1870, 660). Left and Right swap the axes, giving (1600−200, 1000−300) × 1.1 =
    /// (1540, 770).
    /// </summary>
    public void BuildMasks()
    {
        var self = this;

        float xSize = self.masks[(int)MaskDir.Right].gameObject.transform.position.x - self.masks[(int)MaskDir.Left].gameObject.transform.position.x;
        float ySize = self.masks[(int)MaskDir.Top].gameObject.transform.position.y - self.masks[(int)MaskDir.Bottom].gameObject.transform.position.y;

        Vector3 pos = Vector3.zero;

        // localPosition returns a Vector3 copy. Each edited copy has to be assigned back, or the
        // change is lost.
        pos = self.masks[(int)MaskDir.Top].gameObject.transform.localPosition;
        pos.x = xSize / 2;
        self.masks[(int)MaskDir.Top].gameObject.transform.localPosition = pos;
        pos = self.masks[(int)MaskDir.Bottom].gameObject.transform.localPosition;
        pos.x = xSize / 2;
        self.masks[(int)MaskDir.Bottom].gameObject.transform.localPosition = pos;
        pos = self.masks[(int)MaskDir.Left].gameObject.transform.localPosition;
        pos.y = -ySize / 2;
        self.masks[(int)MaskDir.Left].gameObject.transform.localPosition = pos;
        pos = self.masks[(int)MaskDir.Right].gameObject.transform.localPosition;
        pos.y = -ySize / 2;
        self.masks[(int)MaskDir.Right].gameObject.transform.localPosition = pos;

        Vector2 size = Vector2.zero;

        size = self.masks[(int)MaskDir.Top].uIMask.size;
        size.x = self.scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.ContentLength * 2 - xSize;
        size.y = self.scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.ContentLength - ySize;
        self.masks[(int)MaskDir.Top].uIMask.size = size * 1.1f;
        // Build is called after the size is assigned, so that the mask uses the new size.
        self.masks[(int)MaskDir.Top].uIMask.Build();

        size = self.masks[(int)MaskDir.Bottom].uIMask.size;
        size.x = self.scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.ContentLength * 2 - xSize;
        size.y = self.scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.ContentLength - ySize;
        self.masks[(int)MaskDir.Bottom].uIMask.size = size * 1.1f;
        self.masks[(int)MaskDir.Bottom].uIMask.Build();

        size = self.masks[(int)MaskDir.Left].uIMask.size;
        size.x = self.scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.ContentLength * 2 - ySize;
        size.y = self.scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.ContentLength - xSize;
        self.masks[(int)MaskDir.Left].uIMask.size = size * 1.1f;
        self.masks[(int)MaskDir.Left].uIMask.Build();

        size = self.masks[(int)MaskDir.Right].uIMask.size;
        size.x = self.scrollableArea.scrollAreas[(int)Axis.YAxis].uIScrollableArea.ContentLength * 2 - ySize;
        size.y = self.scrollableArea.scrollAreas[(int)Axis.XAxis].uIScrollableArea.ContentLength - xSize;
        self.masks[(int)MaskDir.Right].uIMask.size = size * 1.1f;
        self.masks[(int)MaskDir.Right].uIMask.Build();
    }
}
