using UnityEngine;

public class Enemy_FrontView : MonoBehaviour
{
    //--------------------
    public void Kill_Colliders()
    {
        // This view no longer catches the player.
        foreach (Collider C in GetComponents<Collider>())
        {
            C.enabled = false;
        }
    }
}
