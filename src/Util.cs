using UnityEngine;
using DG.Tweening;

public static class Util
{
	/// <summary>
	/// Tweens the text's colour to color over duration seconds. The text shows each step only
	/// after Commit, so callers commit in OnUpdate.
	/// </summary>
	public static Tweener DOColor(tk2dTextMesh textMesh, Color color, float duration)
	{
		return DOTween.To(() => textMesh.color, value => textMesh.color = value, color, duration).SetTarget(textMesh);
	}

	/// <summary>
	/// Tweens the sprite's colour to color over duration seconds.
	/// </summary>
	public static Tweener DOColor(tk2dBaseSprite sprite, Color color, float duration)
	{
		return DOTween.To(() => sprite.color, value => sprite.color = value, color, duration).SetTarget(sprite);
	}

	/// <summary>
	/// Puts the object and everything under it on layer.
	/// </summary>
	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
		{
			SetLayer(child.gameObject, layer);
		}
	}

	/// <summary>
	/// Parents child to parent and gives it the parent's layer. With resetLocal the child sits at
	/// the parent's origin, unrotated and unscaled; without it, it keeps its place in the world.
	/// </summary>
	public static void AddChild(GameObject parent, GameObject child, bool resetLocal)
	{
		child.transform.parent = parent.transform;
		if (resetLocal)
		{
			child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
		}
		SetLayer(child, parent.layer);
	}

	/// <summary>
	/// Sets the text and commits it, so the mesh shows it at once.
	/// </summary>
	public static void SetText(tk2dTextMesh textMesh, string text)
	{
		textMesh.text = text;
		textMesh.Commit();
	}
}
