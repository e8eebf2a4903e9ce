/*
 * Each frame picks the entry of Enemies closest to this object and turns to face it. Destroyed
 * entries are skipped, not removed, and with none left the arrow keeps its last heading.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The red arrow: turns toward the nearest guard still listed.
/// </summary>
public class Indicator : MonoBehaviour
{
    public List<GameObject> Enemies = new List<GameObject>();
    //--------------------
    void Update()
    {
        GameObject Nearest = null;
        foreach (GameObject E in Enemies)
        {
            if (E && (Nearest == null || Vector3.Distance(transform.position, E.transform.position) < Vector3.Distance(transform.position, Nearest.transform.position)))
            {
                Nearest = E;
            }
        }
        if (Nearest)
        {
            transform.LookAt(Nearest.transform);
        }
    }
}
