/*
 * Renders a string with a dynamic font into its own mesh and rebuilds it lazily. Property setters
 * only OR flags into updateFlags. Update, which also runs in edit mode, calls Commit when any flag
 * is set. Commit reallocates buffers, refreshes colors and regenerates text through the font
 * manager, in that order, and then clears the flags.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[ExecuteInEditMode]
public class tk2dDynamicTextMesh : UnityBehaviour
{
	[System.Flags]
	public enum UpdateFlags
	{
		UpdateNone = 0,
		UpdateFont = 1,
		UpdateText = 2,
		UpdateColors = 4,
		UpdateBuffers = 8, // used internally, do not specify
		/// <summary>
		/// UpdateAll sets every bit, including UpdateBuffers, which is how changing the font or
		/// maxChars reallocates the mesh.
		/// </summary>
		UpdateAll = 0x7fffffff
	}

	// Variables that are changed from Inspector, necessary to update visually
	[SerializeField, HideInInspector] tk2dDynamicFont _dynamicFont = null;
	public tk2dDynamicFont dynamicFont {
		// Falls back to the manager's default font, so reading this property can create the
		// manager.
		get { return (_dynamicFont == null)?tk2dDynamicFontManager.instance.GetDefaultDynamicFont():_dynamicFont; }
		set { _dynamicFont = value; SetNeedUpdate(UpdateFlags.UpdateAll); }
	}

	[SerializeField, HideInInspector] string _text;
	public string text {
		get { return _text; }
		set { _text = value; SetNeedUpdate(UpdateFlags.UpdateText); }
	}

	[SerializeField, HideInInspector] int _maxChars = 10;
	public int maxChars {
		get { return _maxChars; }
		set { _maxChars = value; SetNeedUpdate(UpdateFlags.UpdateAll);  }
	}

	[SerializeField, HideInInspector] Color _fontColor = Color.black;
	public Color fontColor {
		get { return _fontColor; }
		set { _fontColor = value; SetNeedUpdate(UpdateFlags.UpdateColors);  }
	}

	[SerializeField, HideInInspector] TextAnchor _anchor = TextAnchor.MiddleCenter;
	public TextAnchor anchor {
		get { return _anchor; }
		set { _anchor = value; SetNeedUpdate(UpdateFlags.UpdateText);  }
	}

	[SerializeField, HideInInspector] Vector3 _scale = Vector3.one;
	public Vector3 scale {
		get { return _scale; }
		set { _scale = value; SetNeedUpdate(UpdateFlags.UpdateText);  }
	}

	[SerializeField, HideInInspector] float _spacing = 0;
	public float spacing {
		get { return _spacing; }
		set { _spacing = value; SetNeedUpdate(UpdateFlags.UpdateText);  }
	}

	[SerializeField, HideInInspector] float _lineSpacing = 0;
	public float lineSpacing	{
		get { return _lineSpacing; }
		set { _lineSpacing = value; SetNeedUpdate(UpdateFlags.UpdateText);  }
	}

	// non-inspector variables
	Mesh mesh;
	Vector3[] verts;
	Vector2[] uvs;
	Color[] colors;
	int[] triangles;

	// internal variables directing what to update
	UpdateFlags updateFlags = UpdateFlags.UpdateAll;

	void Update()
	{
		if (updateFlags != UpdateFlags.UpdateNone) {
			Commit();
		}
	}

	/// <summary>
	/// Scales the text to map to screen pixels. It uses the tk2d camera for this layer if there is
	/// one; otherwise it uses the main camera's orthographic size, or a perspective scale at this
	/// depth. The signs of the current scale are kept, so (-2, 1, 1) with s 0.5 becomes (-0.5, 0.5,
	/// 0.5).
	/// </summary>
	public void MakePixelPerfect() {
		float s = 1.0f;
		tk2dCamera cam = tk2dCamera.CameraForLayer(gameObject.layer);
		if (cam != null) {
			float zdist = transform.position.z - cam.transform.position.z;
			float spriteBaseToWorldScale = dynamicFont.CalcInvOrthoSize * dynamicFont.CalcHalfTargetHeight;
			s = cam.GetSizeAtDistance(zdist) * spriteBaseToWorldScale;
		}
		else if (Camera.main) {
			if (Camera.main.orthographic)
				s = Camera.main.orthographicSize;
			else {
				float zdist = transform.position.z - Camera.main.transform.position.z;
				s = tk2dPixelPerfectHelper.CalculateScaleForPerspectiveCamera(Camera.main.fieldOfView, zdist);
			}
			s *= dynamicFont.CalcInvOrthoSize;
		}
		scale = new Vector3(Mathf.Sign(scale.x) * s, Mathf.Sign(scale.y) * s, Mathf.Sign(scale.z)* s);
	}

	void SetNeedUpdate(UpdateFlags uf)
	{
		updateFlags |= uf;
	}

	public void Commit()
	{
		// Buffers are rebuilt before colors and text, because those steps write into the arrays
		// and mesh that UpdateBuffers allocates.
		if ((updateFlags & UpdateFlags.UpdateFont) != 0) UpdateFont();
		if ((updateFlags & UpdateFlags.UpdateBuffers) != 0) UpdateBuffers();
		if ((updateFlags & UpdateFlags.UpdateColors) != 0) UpdateColors();
		if ((updateFlags & UpdateFlags.UpdateText) != 0) UpdateText();

		updateFlags = UpdateFlags.UpdateNone;
	}

	void UpdateFont()
	{
		if (dynamicFont == null) {
		}
	}

	void UpdateBuffers()
	{
		if (dynamicFont == null) {
			return;
		}
		MeshFilter meshFilter = GetComponent<MeshFilter>();

		if (mesh != null) {
			// The previous mesh is destroyed before being replaced. DontSave keeps the generated
			// mesh out of saved scenes.
			Destroy(mesh);
		}
		mesh = new Mesh();
		mesh.hideFlags = HideFlags.DontSave;
		meshFilter.mesh = mesh;

		// Each character uses four vertices and six indices, so maxChars 10 gives 40 vertices and
		// 60 indices.
		verts = new Vector3[maxChars * 4];
		colors = new Color[maxChars * 4];
		uvs = new Vector2[maxChars * 4];
		triangles = new int[maxChars * 6];

		mesh.vertices = verts;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
	}

	void UpdateColors()
	{
		if (dynamicFont == null) {
			return;
		}
		dynamicFont.UpdateColors(_fontColor, colors);
		mesh.colors = colors;
	}

	void UpdateText()
	{
		if (dynamicFont == null) {
			return;
		}
		tk2dDynamicFontManager.instance.UpdateText(dynamicFont, _text, maxChars, _anchor, _scale, _spacing, _lineSpacing, verts, uvs, triangles);
		mesh.vertices = verts;
		mesh.colors = colors;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();

		mesh.bounds = tk2dBaseSprite.AdjustedMeshBounds(mesh.bounds, GetComponent<Renderer>().sortingOrder);
		// Compares against sharedMaterial so the material is assigned only when it differs from
		// the font's material.
		if (GetComponent<Renderer>().sharedMaterial != dynamicFont.fontMaterial) {
			GetComponent<Renderer>().material = dynamicFont.fontMaterial;
		}
	}



	/// <summary>
	/// Runs when the font texture is rebuilt. It flags everything, so the next Update regenerates
	/// the whole mesh.
	/// </summary>
	public void OnTextureRebuildCallback()
	{
		SetNeedUpdate(UpdateFlags.UpdateAll);
	}
}
