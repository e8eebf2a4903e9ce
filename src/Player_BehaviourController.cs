/*
 * Drives the player. It sets Idle or Dance triggers on its Animator, refills Life to 100 and
 * reports it to Game_Controller, and opens the lock-pick panel on touching an object named Lock_D.
 */
using UnityEngine;

public class Player_BehaviourController : MonoBehaviour
{
    public float Life = 100;
    //--------------------
    public void PlayerBehaviour_OnBtnReleased()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Idle");
    }
    //--------------------
    public void PlayerDanceOnWinning()
    {
        gameObject.GetComponent<Animator>().SetTrigger("Dance");
    }
    //--------------------
    public void Return_Back_toLife()
    {
        Life = 100;
        Game_Controller.Instance.Count_Health(Life);
    }
    //--------------------
    void OnCollisionEnter(Collision collision)
    {
        // The lock door opens the lock-pick panel.
        if (collision.gameObject.name == "Lock_D")
        {
            Game_Controller.Instance.F_Lock.SetActive(true);
        }
    }
}
