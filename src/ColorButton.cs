using UnityEngine;

/// <summary>
/// Marks a button whose colours the editor set up; looked up on buttons, holds no behaviour here.
/// </summary>
public class ColorButton : MonoBehaviour
{
}
