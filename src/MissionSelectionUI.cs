using UnityEngine;

/// <summary>
/// The menu's mission choice, left behind for the level scene.
/// </summary>
public class MissionSelectionUI : MonoBehaviour
{
    public static MissionSelectionUI instance;
    public int Mission_No;
    //--------------------
    void Awake()
    {
        instance = this;
    }
}
