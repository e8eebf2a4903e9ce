/*
 * Shows the level briefing at start: it freezes time, hides the joypad and fills in the guard
 * count and time limit from Game_Controller.Instance, which must already be set. Close restores
 * time and the joypad, then hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hint_Controller : MonoBehaviour
{
    public Text[] Hints;
    public GameObject JoyPad;
    //----------
    void Start()
    {
        ShowHint();
    }
    //----------
    void ShowHint()
    {
        Time.timeScale = 0;
        JoyPad.SetActive(false);
        Hints[0].text = "GUARDS TO KILL = " + Game_Controller.Instance.Levels[Game_Controller.Instance.LevelNo].EnemyPostions.Length + ". FOLLOW RED ARROW TO FIND GUARDS.";
        Hints[1].text = "TIME LIMIT = " + Game_Controller.Instance.Levels[Game_Controller.Instance.LevelNo].Timer + " SECONDS.";
    }
    //---------
    void Update()
    {

    }
    //--------
    public void Close()
    {
        Time.timeScale = 1;
        JoyPad.SetActive(true);
        this.gameObject.SetActive(false);
    }
}
