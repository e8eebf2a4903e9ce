/*
 * Reads commands from standard input, one a line, until input ends, and prints the screen after
 * each one Run accepts. Commands set PlayerPrefs or the static flags Level_Scene reads, load the
 * level, advance time, move the player, count the nearest guard as killed, or message a named
 * active object. A line no case matches prints the help, and a number that won't parse prints an
 * error; neither is followed by the screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: takes commands one a line, as a player and the menu would act, and prints the screen after each.
/// </summary>
public static class Program
{
    const string Help = "commands: pref KEY VALUE, mission N, video, start, wait SECONDS, move X Z, kill, press OBJECT METHOD [ARG]";

    public static void Main()
    {
        Console.WriteLine(Help);
        string Line;
        while ((Line = Console.ReadLine()) != null)
        {
            // Runs of spaces count as one, and a blank line is skipped without output.
            string[] W = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (W.Length == 0) continue;
            try
            {
                if (!Run(W)) { Console.WriteLine("can't read '" + Line + "'; " + Help); continue; }
            }
            catch (FormatException) { Console.WriteLine("can't read a number in '" + Line + "'"); continue; }
            Screen();
        }
    }
    //--------------------
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static bool Run(string[] W)
    {
        // Read before the command runs, so outside the level move and kill match no case and print
        // the help.
        bool InLevel = SceneManager.GetActiveScene().buildIndex == 1;
        switch (W[0])
        {
            case "pref" when W.Length == 3:
                // A value with a dot becomes a float pref, any other an int: pref Sound 0 stores
                // int 0, pref X 1.5 a float.
                if (W[2].Contains('.')) PlayerPrefs.SetFloat(W[1], Num(W[2]));
                else PlayerPrefs.SetInt(W[1], int.Parse(W[2]));
                return true;
            case "mission" when W.Length == 2:
                // Used only at the next start, when Build copies it.
                Level_Scene.Mission_No = int.Parse(W[1]);
                return true;
            case "video" when W.Length == 1:
                Level_Scene.Video_Ready = true;
                // Sets both the flag for later loads and the AdsManager of a level already
                // running, if any.
                if (AdsManager.Instance) AdsManager.Instance.Video_Ready = true;
                return true;
            case "start" when W.Length == 1:
                // The menu picks the first level when none was played.
                if (PlayerPrefs.GetInt("Level") == 0) PlayerPrefs.SetInt("Level", 1);
                Level_Scene.Load();
                return true;
            case "wait" when W.Length == 2:
                Level_Scene.Wait(Num(W[1]));
                return true;
            case "move" when W.Length == 3 && InLevel:
                // Height is forced to 0; the zero-length step runs contacts at once, so a touch
                // made by the move is delivered before the screen prints.
                Game_Controller.Instance.Player.transform.position = new Vector3(Num(W[1]), 0, Num(W[2]));
                Engine.Step(0);
                return true;
            case "kill" when W.Length == 1 && InLevel:
                Vector3 P = Game_Controller.Instance.Player.transform.position;
                // The guard nearest the player by straight distance; an empty list gives null.
                GameObject Guard = Guards().OrderBy(g => Vector3.Distance(g.transform.position, P)).FirstOrDefault();
                if (Guard) Game_Controller.Instance.Enemy_Count(Guard);
                else Console.WriteLine("no guard left");
                return true;
            case "press" when W.Length == 3 || W.Length == 4:
                // Find sees only active objects, so a button under a hidden panel can't be pressed
                // until the panel shows.
                GameObject O = GameObject.Find(W[1]);
                if (!O) Console.WriteLine("no active object named " + W[1]);
                else if (W.Length == 3) O.SendMessage(W[2]);
                else O.SendMessage(W[2], Num(W[3]));
                // A scene that a script loaded runs its first frame, as Load does.
                if (SceneManager.GetActiveScene().buildIndex == 1 && !Game_Controller.Instance) Engine.Step(0);
                return true;
        }
        return false;
    }
    //--------------------
    // The guards still alive: those the red arrow still points among.
    static List<GameObject> Guards() => Game_Controller.Instance.indicat.GetComponent<Indicator>().Enemies.Where(g => g).ToList();

    static void Screen()
    {
        if (SceneManager.GetActiveScene().buildIndex != 1)
        {
            Console.WriteLine("(scene " + SceneManager.GetActiveScene().buildIndex + ": the menu is not in this project; type start to play a level)");
            return;
        }
        Game_Controller C = Game_Controller.Instance;
        List<string> UI = new List<string>();
        Shown(C.mainCanvas.transform, UI);
        Console.WriteLine("screen: " + string.Join(" | ", UI));
        List<GameObject> Left = Guards();
        GameObject Heli = GameObject.Find("Helicopter");
        Heli_Behaviour H = Heli.GetComponent<Heli_Behaviour>();
        Console.WriteLine("timeScale " + Time.timeScale + ", player " + C.Player.transform.position + " " + C.Player.GetComponent<Animator>().lastTrigger
            + ", alarm " + (C.GetComponent<AudioSource>().enabled ? "on" : "off")
            + ", drops lying: " + string.Join(" ", C.Drop_Objs.Select(d => d.name + "(Clone)").Where(n => GameObject.Find(n))));
        Console.WriteLine("guards left " + Left.Count + ": " + string.Join(", ", Left.Select(g =>
            g.GetComponent<Enemy_Behaviour>().Enemy_Attack + " " + g.GetComponent<Enemy_Behaviour>().StartState + " at " + g.transform.position)));
        Console.WriteLine("helicopter " + (H.Alert_Heli ? "ALERTED" : "on its path") + " at " + Heli.transform.position
            + ", its light on " + H.Heli_light.GetComponent<LineRenderer>().GetPosition(1) + ", icon " + Heli.GetComponent<MapMarker>().markerSprite?.name
            + ", sirens " + (GameObject.Find("Heli_detection").GetComponent<AudioSource>().isPlaying ? "on" : "off")
            + ", cruiser detectors " + string.Join(" ", C.P_Cruiser.Select(c => c.GetComponent<Collider>().enabled ? "on" : "off")));
    }
    /// <summary>
    /// Walks depth-first in child order; an inactive object is skipped with its whole subtree. A
    /// Text shows its text, else an Image its fill amount; an Animator that was triggered adds its
    /// last trigger in brackets.
    /// </summary>
    static void Shown(Transform T, List<string> UI)
    {
        for (int i = 0; i < T.childCount; i++)
        {
            GameObject G = T.GetChild(i).gameObject;
            if (!G.activeInHierarchy) continue;
            Text Tx = G.GetComponent<Text>();
            Image Im = G.GetComponent<Image>();
            Animator A = G.GetComponent<Animator>();
            UI.Add(G.name + (Tx ? " \"" + Tx.text + "\"" : Im ? " " + Im.fillAmount.ToString(CultureInfo.InvariantCulture) : "")
                + (A && A.lastTrigger != null ? " [" + A.lastTrigger + "]" : ""));
            Shown(G.transform, UI);
        }
    }
}
