/*
 * Runs one guard. Start names its attack after EnemyType, finds the active object named Player and
 * joins the arrow's Enemies list. Once Alert has fired, each Update chases the player at 3 units a
 * second. Until then, a Walk2D guard with destinations walks them at 2. Alert does nothing to the
 * first guard.
 */
using UnityEngine;

/// <summary>
/// A guard: idle or walking its route until alerted, then heading for the player.
/// </summary>
public class Enemy_Behaviour : EnemyCommonBehaviour
{
    public GameObject Enemy_E;
    public enum Enemy_StartState { Idle, Walk2D };
    public Enemy_StartState StartState;
    public GameObject[] Enemy_Destinations;
    public bool First_Enemy;
    public string Enemy_Attack;
    private GameObject Player;
    private bool Alerted;
    private int Dest;
    //--------------------
    void Start()
    {
        // Named as Game_Controller.Enemy_Count switches on them, in the order of State.
        Enemy_Attack = new string[] { "Punch", "BatAttack", "PistolFire", "RifleFire" }[(int)EnemyType];
        Player = GameObject.Find("Player");
        Game_Controller.Instance.indicat.GetComponent<Indicator>().Enemies.Add(gameObject);
    }
    //--------------------
    void Update()
    {
        if (Alerted)
        {
            transform.position = Vector3.MoveTowards(transform.position, Player.transform.position, 3f * Time.deltaTime);
        }
        else if (StartState == Enemy_StartState.Walk2D && Enemy_Destinations.Length > 0)
        {
            Vector3 To = Enemy_Destinations[Dest].transform.position;
            transform.position = Vector3.MoveTowards(transform.position, To, 2f * Time.deltaTime);
            if (Vector3.Distance(transform.position, To) < 0.1f)
            {
                // Within 0.1 of a point the next one is chosen, wrapping to 0, so a two-point
                // route is paced back and forth.
                Dest = (Dest + 1) % Enemy_Destinations.Length;
            }
        }
    }
    //--------------------
    public void Alert()
    {
        if (!First_Enemy) { Alerted = true; }
    }
}
