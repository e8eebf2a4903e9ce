/*
 * Alerts the helicopter when the player collides with this object. It finds the nearest object
 * named "CC" within 250 units, takes that car's root as NearCar, turns off its own sphere collider
 * and loops alert sounds. Update waits until the player is within 5 units of that car, then sends
 * the parent helicopter away, stops the audio and re-enables detection after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class Heli_detection : MonoBehaviour
{
    public GameObject Heli, Near_CarDetector, NearCar, Player;
    public Collider[] Cols;
    public AudioClip[] Sounds;
    /// <summary>
    /// The number of CC hits since the last reset. Zero means no nearest candidate yet.
    /// </summary>
    private int CC_Found;
    private float Dis;
    public bool Alert;
    //--------------------
    void Start()
    {
        CC_Found = 0;
        Player = GameObject.Find("Player");
    }
    //-----------------------
    void Update()
    {
        if (Alert == true)
        {
            if (Vector3.Distance(Player.transform.position, NearCar.transform.position) < 5f)
            {
                Alert = false;
                gameObject.transform.parent.gameObject.GetComponent<Heli_Behaviour>().GoAway();
                NearCar = null;
                // Resetting CC_Found makes the next scan take its first hit as the starting nearest.
                CC_Found = 0;
                StartCoroutine(DetectAgain());
                gameObject.GetComponent<AudioSource>().Stop();
            }
        }
    }
    //---------------------
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.name == "Player")
        {
            print("I am in");
            Heli.GetComponent<Heli_Behaviour>().Alert_Heli = true;
            Cols = Physics.OverlapSphere(gameObject.transform.position, 250);

            // Keeps the closest hit. For example, CC hits at 40 and 25 units leave the one at 25.
            foreach (Collider col in Cols)
            {
                if (col.gameObject.name == "CC")
                {
                    if (CC_Found == 0)
                    {
                        Near_CarDetector = col.gameObject;
                        Dis = Vector3.Distance(gameObject.transform.position, col.transform.position);
                    }
                    else if (Dis > Vector3.Distance(gameObject.transform.position, col.transform.position))
                    {
                        Near_CarDetector = col.gameObject;
                        Dis = Vector3.Distance(gameObject.transform.position, col.transform.position);
                    }
                    CC_Found += 1;
                }
            }
            // Assumes the CC detector sits two levels below the car root; with no CC in range
            // Near_CarDetector stays from an earlier scan, or is null and, with no car to escape to,
            // the helicopter is not alerted.
            if (Near_CarDetector == null) { Heli.GetComponent<Heli_Behaviour>().Alert_Heli = false; return; }
            NearCar = Near_CarDetector.transform.parent.transform.parent.gameObject;
            Near_CarDetector.GetComponent<Enemy_FrontView>().Kill_Colliders();
            // Disabling the collider stops new alerts until DetectAgain re-enables it.
            gameObject.GetComponent<SphereCollider>().enabled = false;
            Alert = true;
            Cols = null;
            StartCoroutine(PlaySounds());
        }
    }
    IEnumerator DetectAgain()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.GetComponent<SphereCollider>().enabled = true;
        // This also ends the PlaySounds loop, which would otherwise repeat every 5 s.
        StopAllCoroutines();
    }
    //--------------
    IEnumerator PlaySounds()
    {
        // Picks among indices 0 to 4, so Sounds needs at least five clips.
        gameObject.GetComponent<AudioSource>().PlayOneShot(Sounds[Random.Range(0, 5)]);
        yield return new WaitForSeconds(5);
        StartCoroutine(PlaySounds());
    }
}
