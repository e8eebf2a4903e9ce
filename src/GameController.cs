using UnityEngine;

/// <summary>
/// Keeps the player's progress across levels.
/// </summary>
public class GameController
{
    //--------------------
    public void UnlockNextStage()
    {
        // Stages are counted through the level table, so mission 2's first level is 16.
        int Next = Game_Controller.Instance.LevelNo + 2;
        if (PlayerPrefs.GetInt("UnlockedLevels", 1) < Next)
        {
            PlayerPrefs.SetInt("UnlockedLevels", Next);
        }
    }
}
