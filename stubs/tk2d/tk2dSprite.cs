// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): keep colour,
// sprite name and sliced dimensions; there is no sprite collection and nothing is drawn.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer)), RequireComponent(typeof(MeshFilter))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

    [SerializeField] Color _color = Color.white;
    // No collection to look names up in: the name last set is kept as given.
    public string spriteName = "";

    public Color color { get { return _color; } set { _color = value; } }

    public bool SetSprite(string name) { spriteName = name; return true; }

    // As tk2d: the bounds' centre moves to the depth of the render layer.
    public static Bounds AdjustedMeshBounds(Bounds bounds, int renderLayer)
    {
        Vector3 center = bounds.center;
        center.z = -renderLayer * 0.01f;
        bounds.center = center;
        return bounds;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] Vector2 _dimensions = new Vector2(50, 50);
    public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }
}
