using UnityEngine;

/// <summary>
/// The project's MonoBehaviour base for panels and dynamic text meshes.
/// </summary>
public abstract class UnityBehaviour : MonoBehaviour
{
}
