// Stand-in for 2D Toolkit's tk2dTextMesh (with this project's update events): keeps the text and
// its settings; setters mark what changed, Commit (or the next LateUpdate, as tk2d's update manager
// does) clears the marks and raises onUpdateBuffers, or onUpdateText/onUpdateColors. Draws nothing.
using System;
using UnityEngine;

/// <summary>
/// Has no members here; tk2d's font data carries the glyph table, line height and material, so
/// nothing in this stub measures or textures text.
/// </summary>
public class tk2dFontData : MonoBehaviour
{
}

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
    [Flags] enum UpdateFlags { None = 0, Text = 1, Colors = 2, Buffers = 4, All = 7 }
    UpdateFlags updateFlags = UpdateFlags.Buffers;

    public event Action<tk2dTextMesh> onUpdateText, onUpdateColors, onUpdateBuffers;

    [SerializeField] tk2dFontData _font;
    [SerializeField] string _text = "";
    [SerializeField] Color _color = Color.white;
    [SerializeField] Color _color2 = Color.white;
    [SerializeField] bool _useGradient;
    [SerializeField] int _textureGradient;
    [SerializeField] TextAnchor _anchor = TextAnchor.LowerLeft;
    [SerializeField] Vector3 _scale = Vector3.one;
    [SerializeField] bool _kerning;
    [SerializeField] int _maxChars = 16;
    [SerializeField] bool _inlineStyling;
    [SerializeField] bool _formatting;
    [SerializeField] int _wordWrapWidth;
    [SerializeField] float _spacing;
    [SerializeField] float _lineSpacing;
    [SerializeField] bool _italic;
    [SerializeField] int _sortingOrder;

    T Set<T>(ref T field, T value, UpdateFlags flags) { field = value; updateFlags |= flags; return value; }

    public tk2dFontData font { get { return _font; } set { Set(ref _font, value, UpdateFlags.All); } }
    public string text { get { return _text; } set { Set(ref _text, value, UpdateFlags.Text); } }
    public Color color { get { return _color; } set { Set(ref _color, value, UpdateFlags.Colors); } }
    public Color color2 { get { return _color2; } set { Set(ref _color2, value, UpdateFlags.Colors); } }
    public bool useGradient { get { return _useGradient; } set { Set(ref _useGradient, value, UpdateFlags.Colors); } }
    public int textureGradient { get { return _textureGradient; } set { Set(ref _textureGradient, value, UpdateFlags.Colors); } }
    public TextAnchor anchor { get { return _anchor; } set { Set(ref _anchor, value, UpdateFlags.Text); } }
    public Vector3 scale { get { return _scale; } set { Set(ref _scale, value, UpdateFlags.Text); } }
    public bool kerning { get { return _kerning; } set { Set(ref _kerning, value, UpdateFlags.Text); } }
    public int maxChars { get { return _maxChars; } set { Set(ref _maxChars, value, UpdateFlags.Buffers); } }
    public bool inlineStyling { get { return _inlineStyling; } set { Set(ref _inlineStyling, value, UpdateFlags.Text); } }
    public bool formatting { get { return _formatting; } set { Set(ref _formatting, value, UpdateFlags.Text); } }
    public int wordWrapWidth { get { return _wordWrapWidth; } set { Set(ref _wordWrapWidth, value, UpdateFlags.Text); } }
    public float Spacing { get { return _spacing; } set { Set(ref _spacing, value, UpdateFlags.Text); } }
    public float LineSpacing { get { return _lineSpacing; } set { Set(ref _lineSpacing, value, UpdateFlags.Text); } }
    public bool Italic { get { return _italic; } set { Set(ref _italic, value, UpdateFlags.Text); } }
    public int SortingOrder { get { return _sortingOrder; } set { Set(ref _sortingOrder, value, UpdateFlags.None); } }

    public void Commit()
    {
        UpdateFlags flags = updateFlags;
        updateFlags = UpdateFlags.None;
        if ((flags & UpdateFlags.Buffers) != 0) { if (onUpdateBuffers != null) onUpdateBuffers(this); return; }
        if ((flags & UpdateFlags.Text) != 0 && onUpdateText != null) onUpdateText(this);
        if ((flags & UpdateFlags.Colors) != 0 && onUpdateColors != null) onUpdateColors(this);
    }

    void LateUpdate()
    {
        if (updateFlags != UpdateFlags.None) Commit();
    }
}
