using UnityEngine;

/// <summary>
/// The door code panel; the code game itself is not in this project.
/// </summary>
public class CodePanel : MonoBehaviour
{
    public bool False_Code;
}
