using UnityEngine;

/// <summary>
/// One dynamic font for tk2dDynamicTextMesh: a Unity font at fontSize pixels and the material it
/// draws with. Text is laid out in pixels and scaled to world units as tk2d fonts are, by
/// 2 * orthoSize / targetHeight (1 with the defaults: orthoSize 480 for a 960 pixel high target).
/// </summary>
public class tk2dDynamicFont : MonoBehaviour
{
	public Font font;
	public Material fontMaterial;
	public int fontSize = 32;
	public FontStyle fontStyle = FontStyle.Normal;
	public float orthoSize = 480f;
	public float targetHeight = 960f;

	public float CalcInvOrthoSize { get { return 1.0f / orthoSize; } }
	public float CalcHalfTargetHeight { get { return targetHeight * 0.5f; } }

	/// <summary>
	/// Lays out at most maxChars characters, one quad each (4 vertices, 6 indices), lines split at
	/// '\n'. Each line is placed by the anchor's column (left edge, centre or right edge at x = 0),
	/// the block by its row (top, middle or bottom at y = 0). Quads left over are collapsed.
	/// </summary>
	public void UpdateText(string text, int maxChars, TextAnchor anchor, Vector3 scale, float spacing, float lineSpacing, Vector3[] verts, Vector2[] uvs, int[] triangles)
	{
		if (text == null) {
			text = "";
		}
		if (text.Length > maxChars) {
			text = text.Substring(0, maxChars);
		}
		// Asking for the characters may rebuild the font texture, which calls textureRebuildCallback.
		font.RequestCharactersInTexture(text, fontSize, fontStyle);

		float toWorld = 2.0f * orthoSize / targetHeight;
		float lineHeight = fontSize + lineSpacing;
		string[] lines = text.Split('\n');
		int column = (int)anchor % 3;
		int row = (int)anchor / 3;
		// Line spacing comes between lines only.
		float y = row * 0.5f * (lines.Length * lineHeight - lineSpacing) - fontSize;

		int q = 0;
		foreach (string line in lines) {
			// Spacing comes between characters only.
			float width = -spacing;
			foreach (char c in line) {
				CharacterInfo ci;
				font.GetCharacterInfo(c, out ci, fontSize, fontStyle);
				width += ci.advance + spacing;
			}
			float x = -column * 0.5f * width;
			foreach (char c in line) {
				CharacterInfo ci;
				font.GetCharacterInfo(c, out ci, fontSize, fontStyle);
				int v = q * 4;
				verts[v + 0] = Scaled(x + ci.minX, y + ci.minY, scale, toWorld);
				verts[v + 1] = Scaled(x + ci.maxX, y + ci.minY, scale, toWorld);
				verts[v + 2] = Scaled(x + ci.minX, y + ci.maxY, scale, toWorld);
				verts[v + 3] = Scaled(x + ci.maxX, y + ci.maxY, scale, toWorld);
				uvs[v + 0] = ci.uvBottomLeft;
				uvs[v + 1] = ci.uvBottomRight;
				uvs[v + 2] = ci.uvTopLeft;
				uvs[v + 3] = ci.uvTopRight;
				int t = q * 6;
				triangles[t + 0] = v;
				triangles[t + 1] = v + 2;
				triangles[t + 2] = v + 1;
				triangles[t + 3] = v + 2;
				triangles[t + 4] = v + 3;
				triangles[t + 5] = v + 1;
				x += ci.advance + spacing;
				++q;
			}
			y -= lineHeight;
		}
		for (; q < maxChars; ++q) {
			for (int i = 0; i < 4; ++i) {
				verts[q * 4 + i] = Vector3.zero;
			}
			for (int i = 0; i < 6; ++i) {
				triangles[q * 6 + i] = 0;
			}
		}
	}

	static Vector3 Scaled(float x, float y, Vector3 scale, float toWorld)
	{
		return new Vector3(x * scale.x * toWorld, y * scale.y * toWorld, 0);
	}

	public void UpdateColors(Color color, Color[] colors)
	{
		for (int i = 0; i < colors.Length; ++i) {
			colors[i] = color;
		}
	}

	/// <summary>
	/// The font texture was rebuilt, so every glyph's uv may have moved: each text mesh that uses
	/// this font lays itself out again.
	/// </summary>
	public void OnTextureRebuildCallback()
	{
		foreach (tk2dDynamicTextMesh textMesh in FindObjectsOfType<tk2dDynamicTextMesh>()) {
			if (textMesh.dynamicFont == this) {
				textMesh.OnTextureRebuildCallback();
			}
		}
	}
}
