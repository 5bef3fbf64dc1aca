using UnityEngine;

/// <summary>
/// Marks an object anchored to the screen by the editor; looked up on widgets, holds no behaviour here.
/// </summary>
public class GUIAnchor : MonoBehaviour
{
}
