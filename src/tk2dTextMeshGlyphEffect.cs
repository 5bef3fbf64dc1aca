/*
 * Draws an outline- or shadow-like effect behind a text mesh. One child tk2dTextMesh is created
 * per offsets entry; each copies the parent's text settings but uses the single effect color.
 * Start builds the children. While the component is enabled, every text, color or buffer update on
 * the parent copies the settings into all children again. BuildEffect destroys the earlier
 * children first, so it can be re-run after offsets, width or depth change.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(tk2dTextMesh))]
[AutoConnectingIgnore]
public class tk2dTextMeshGlyphEffect : MonoBehaviour
{
    /// <summary>
    /// Each entry gives one child, placed at offset × width with local z = depth. For example, (1,
    /// −1) with width 2 and depth 0.01 gives (2, −2, 0.01). An empty array gives no children.
    /// </summary>
    public Vector2[] offsets;

    public Color color = Color.black;
    public float width = 1.0f;
    public float depth = 0.01f;

    /// <summary>
    /// Children created by BuildEffect. DestroyEffect skips entries that were already destroyed
    /// elsewhere.
    /// </summary>
    [HideInInspector]
    public List<tk2dTextMesh> listChildTextMesh = new List<tk2dTextMesh>();

    private tk2dTextMesh _textMesh;
    private tk2dTextMesh textMesh
    {
        get
        {
            if (null == _textMesh)
            {
                _textMesh = GetComponent<tk2dTextMesh>();
            }
            return _textMesh;
        }
    }
    private GameObject group
    {
        get
        {
            return this.gameObject;
        }
    }

    void Start()
    {
        BuildEffect();
    }

    void OnEnable()
    {
        if (null == textMesh)
        {
            return;
        }
        textMesh.onUpdateText += OnUpdateText;
        textMesh.onUpdateColors += OnUpdateColors;
        textMesh.onUpdateBuffers += OnUpdateBuffers;
    }

    void OnDisable()
    {
        if (null == textMesh)
        {
            return;
        }
        textMesh.onUpdateText -= OnUpdateText;
        textMesh.onUpdateColors -= OnUpdateColors;
        textMesh.onUpdateBuffers -= OnUpdateBuffers;
    }

    public void BuildEffect()
    {
        DestroyEffect();

        for (int ii = 0; ii < offsets.Length; ++ii)
        {
            tk2dTextMesh child = BuildChild(group, ii);
            listChildTextMesh.Add(child);
            child.transform.localPosition = new Vector3(offsets[ii].x * width, offsets[ii].y * width, depth);
        }
    }

    void DestroyEffect()
    {
        foreach (tk2dTextMesh child in listChildTextMesh)
        {
            if (null == child)
            {
                continue;
            }

            Destroy(child.gameObject);
        }
        // Destroy takes effect later in the frame, but the list is cleared at once, so old
        // children are no longer tracked or updated.
        listChildTextMesh.Clear();
    }

    tk2dTextMesh BuildChild(GameObject parent, int index)
    {
        // The child name includes the offset index so that each child can be told apart in the
        // hierarchy.
        var go = new GameObject("chidTextMesh_" + index);
        Util.AddChild(parent.gameObject, go, true);
        tk2dTextMesh tm = go.AddComponent<tk2dTextMesh>();
        UpdateChild(tm);

        return tm;
    }

    /// <summary>
    /// Layout and style fields are copied from the parent, but color and color2 both get the effect
    /// color. A gradient on the child therefore still draws as a single color.
    /// </summary>
    void UpdateChild(tk2dTextMesh child)
    {
        child.font = textMesh.font;
        child.formatting = textMesh.formatting;
        child.wordWrapWidth = textMesh.wordWrapWidth;
        child.text = textMesh.text;
        child.color = color;
        child.color2 = color;
        child.useGradient = textMesh.useGradient;
        child.anchor = textMesh.anchor;
        child.scale = textMesh.scale;
        child.kerning = textMesh.kerning;
        child.maxChars = textMesh.maxChars;
        child.textureGradient = textMesh.textureGradient;
        child.inlineStyling = textMesh.inlineStyling;
        child.Spacing = textMesh.Spacing;
        child.LineSpacing = textMesh.LineSpacing;
        child.Italic = textMesh.Italic;
        child.SortingOrder = textMesh.SortingOrder;
    }


    /// <summary>
    /// The parameter shadows the textMesh property. UpdateChild still reads the property, meaning
    /// the text mesh on this object.
    /// </summary>
    private void OnUpdateText(tk2dTextMesh textMesh)
    {
        foreach (tk2dTextMesh child in listChildTextMesh)
        {
            UpdateChild(child);
        }
    }
    private void OnUpdateColors(tk2dTextMesh textMesh)
    {
        foreach (tk2dTextMesh child in listChildTextMesh)
        {
            UpdateChild(child);
        }
    }
    private void OnUpdateBuffers(tk2dTextMesh textMesh)
    {
        foreach (tk2dTextMesh child in listChildTextMesh)
        {
            UpdateChild(child);
        }
    }
}
