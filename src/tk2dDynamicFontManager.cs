/*
 * Keeps a name-unique list of dynamic fonts and a default font. During each text update it hooks
 * the font's texture-rebuild callback, so a rebuild in the middle of the update is forwarded to
 * the font being drawn.
 */
using Data;
using System.Collections.Generic;
using UnityEngine;

public class tk2dDynamicFontManager : MonoBehaviour
{
    public static string rscPath = "Assets/Resources/tk2d/";
    public static string prefabPath = rscPath + "tk2dDynamicFontManager.prefab";

    private static tk2dDynamicFontManager _instance = null;
    /// <summary>
    /// Looks for an existing manager in the scene first. A found manager is made visible in the
    /// hierarchy and its path is logged. Only if none exists does it instantiate the prefab from
    /// Resources under tk2d and keep it across scene loads.
    /// </summary>
    public static tk2dDynamicFontManager instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(tk2dDynamicFontManager)) as tk2dDynamicFontManager;
                if (_instance != null) {
                    _instance.gameObject.hideFlags = HideFlags.None;
                    Debug.Log(_instance.gameObject.GetNameInHierachy());
                }
                if (_instance == null) {
                    GameObject go = GameObject.Instantiate(Resources.Load("tk2d/" + "tk2dDynamicFontManager")) as GameObject;
                       _instance = go.GetComponent<tk2dDynamicFontManager>();
                    GameObject.DontDestroyOnLoad(go);
                }
            }
            return _instance;
        }
    }

    public tk2dDynamicFont defaultDynamicFont;

    // Use this for initialization
    void Awake()
    {
    }

    void Start()
    {
    }

    public List<tk2dDynamicFont> dynamicFonts = new List<tk2dDynamicFont>();

    /// <summary>
    /// A font whose name is already listed is ignored, even if it is a different object.
    /// </summary>
    public void CreateDynamicFont(tk2dDynamicFont dynamicFont)
    {
        // check name
        if (FindDynamicFont(dynamicFont.name)) {
            return;
        }
        dynamicFonts.Add(dynamicFont);
    }

    /// <summary>
    /// Does nothing unless a font with that name is listed, and then removes this exact instance.
    /// </summary>
    public void RemoveDynamicFont(tk2dDynamicFont dynamicFont)
    {
        // check name
        if (!FindDynamicFont(dynamicFont.name)) {
            return;
        }
        dynamicFonts.Remove(dynamicFont);
    }

    public tk2dDynamicFont FindDynamicFont(string name)
    {
        return dynamicFonts.Find((item) => {
            return item.name == name;
        });
    }

    public tk2dDynamicFont GetDefaultDynamicFont()
    {
        return defaultDynamicFont;
    }

    /// <summary>
    /// The callback is hooked only for this call: SetActive hooks it, the font fills the buffers,
    /// then SetDeactive unhooks it. SetActive and SetDeactive must stay paired.
    /// </summary>
    public void UpdateText(tk2dDynamicFont dynamicFont, string text, int maxChars, TextAnchor anchor, Vector3 scale, float spacing, float lineSpacing, Vector3[] verts, Vector2[] uvs, int[] triangles)
    {
        if (dynamicFont == null) {
            return;
        }
        SetActive(dynamicFont);

        dynamicFont.UpdateText(text, maxChars, anchor, scale, spacing, lineSpacing, verts, uvs, triangles);

        SetDeactive();
    }


    /////////////////////////////////


    tk2dDynamicFont activeDynamicFont;

    public void SetActive(tk2dDynamicFont dynamicFont)
    {
        if (dynamicFont == null) {
            return;
        }
        activeDynamicFont = dynamicFont;
        dynamicFont.font.textureRebuildCallback = OnTextureRebuildCallback;
    }

    public void SetDeactive()
    {
        if (activeDynamicFont == null) {
            return;
        }
        activeDynamicFont.font.textureRebuildCallback = null;
        activeDynamicFont = null;
    }

    public void OnTextureRebuildCallback()
    {
        if (activeDynamicFont == null) {
            return;
        }
        activeDynamicFont.OnTextureRebuildCallback();
    }
}
