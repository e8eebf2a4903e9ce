using UnityEngine;

/// <summary>
/// The lock-pick panel; the pick game itself is not in this project.
/// </summary>
public class Moving_Pin : MonoBehaviour
{
    public bool False_Lock;
}
