/*
 * Shows Panel3 and records in PlayerPrefs that the tutorial was shown.
 */
using UnityEngine;

public class MainTutorial : MonoBehaviour
{
    public GameObject Panel3;
    //--------------------
    public void Active_Panel3()
    {
        Panel3.SetActive(true);
        PlayerPrefs.SetInt("Tutorial_Shown", 1);
    }
}
