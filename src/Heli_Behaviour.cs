/*
 * Flies a helicopter. Each frame it spins the rotor and draws the searchlight as a two-point
 * LineRenderer from the helicopter to EndPoint or, while Alert_Heli is set, to the player. When
 * alerted it circles the player at 15 degrees per second and stops its hoMove path follower once.
 * GoAway restarts the follower and clears both flags. The map marker alternates between two
 * sprites.
 */
using UnityEngine;
using System.Collections;

public class Heli_Behaviour : MonoBehaviour
{
    public GameObject Heli_light, Rotar, EndPoint, PointLight, Player, PointL_Pos;
    private LineRenderer LR;
    public Sprite[] H_Icon;
    [HideInInspector]
    public bool Alert_Heli, Call_Once;

    //-------------------
    void Start()
    {
        LR = Heli_light.GetComponent<LineRenderer>();
        Player = GameObject.Find("Player");
        PointL_Pos = GameObject.Find("PointLight_Pos");

        StartCoroutine(RedBlue_Icon());
    }

    // Update is called once per frame
    void Update()
    {
        Rotar.transform.RotateAround(new Vector3(0, 1 * Time.deltaTime * 500, 0), .5f);

        LR.SetPosition(0, gameObject.transform.position);

        if (Alert_Heli == false)
        {
            LR.SetPosition(1, EndPoint.transform.position);
        }
        else
        {
            LR.SetPosition(1, Player.transform.position);
            // The point light follows the object named "PointLight_Pos" while the player is being
            // tracked.
            PointLight.transform.position = PointL_Pos.transform.position;
            gameObject.transform.RotateAround(Player.transform.position, Vector3.up, 15 * Time.deltaTime);
            if (Call_Once == false)
            {
                SearchPlayer();
                Call_Once = true;
            }
        }
    }
    //-------------------------
    void SearchPlayer()
    {
        gameObject.GetComponent<hoMove>().Pause();
        gameObject.GetComponent<hoMove>().enabled = false;
    }
    //---------------------
    public void GoAway()
    {
        gameObject.GetComponent<hoMove>().speed = 1f;
        gameObject.GetComponent<hoMove>().enabled = true;
        gameObject.GetComponent<hoMove>().Resume();
        gameObject.GetComponent<hoMove>().moveToPath = true;
        Alert_Heli = false;
        Call_Once = false;        
    }
    //-----------------------
    IEnumerator RedBlue_Icon()
    {
        this.gameObject.GetComponent<MapMarker>().markerSprite = H_Icon[0];
        yield return new WaitForSeconds(.25f);
        this.gameObject.GetComponent<MapMarker>().markerSprite = H_Icon[1];
        yield return new WaitForSeconds(.25f);
        // H_Icon needs two sprites. The coroutine restarts itself, so the flashing repeats every
        // half second for as long as it runs.
        StartCoroutine(RedBlue_Icon());
    }
}
