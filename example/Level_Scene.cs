/*
 * Builds the level scene in code: a sceneLoaded handler, added once by the static constructor,
 * calls Build whenever build index 1 loads. Build creates the audio objects, the player, and
 * Game_Controller with its canvas and panels. It also makes the guard and drop prefabs kept out of
 * the scene, thirty level designs, the helicopter and two cruisers, and stores each in a script
 * field. Mission_No and Video_Ready must be set before Load, since Build copies them. Load and
 * Wait advance time through Engine.Step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the engine's part for the level scene (build index 1): builds its objects as the scene file
/// would hold them, with blank placeholders for art and sound, each time the scene is loaded.
/// </summary>
public static class Level_Scene
{
    // What the menu leaves: the mission picked (0 while none was) and whether a rewarded video is ready.
    public static int Mission_No;
    public static bool Video_Ready;
    /// <summary>
    /// Attack kinds dealt to the five guard routes by g % 4, so route 4 is Unarmed again.
    /// </summary>
    static readonly string[] Attacks = { "Unarmed", "Knife", "Pistol", "Rifle" };

    /// <summary>
    /// Runs before the first use of the class, so the handler is in place before Load asks for the
    /// scene; other build indexes are ignored.
    /// </summary>
    static Level_Scene()
    {
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.buildIndex == 1) Build(); };
    }
    //--------------------
    public static void Load()
    {
        SceneManager.LoadScene(1);
        // A zero-length frame lets the new scripts run Awake, OnEnable, Start and one Update with
        // deltaTime 0, so nothing moves yet.
        Engine.Step(0);
    }
    //--------------------
    public static void Wait(float seconds)
    {
        // Time goes in 0.1-second frames, their count rounded to the nearest, even on a tie:
        // Wait(1.24) runs 12 frames, Wait(0.25) runs 2 and Wait(0.04) none.
        for (int i = 0; i < System.MathF.Round(seconds * 10); i++) Engine.Step(0.1f);
    }
    //--------------------
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        GameObject G = new GameObject(name);
        if (parent != null) G.transform.SetParent(parent.transform, false);
        // Set after parenting, so x, y, z are offsets from the parent: EndPoint (y -10, z 5) under
        // the helicopter at (40, 10, 40) lies at (40, 0, 45) while unrotated.
        G.transform.localPosition = new Vector3(x, y, z);
        G.SetActive(active);
        return G;
    }
    static GameObject[] Objs(string name, int n, GameObject parent, bool active = true)
    {
        GameObject[] G = new GameObject[n];
        for (int i = 0; i < n; i++) G[i] = Obj(name + "[" + i + "]", parent, active);
        return G;
    }
    static Text Txt(string name, GameObject parent) => Obj(name, parent).AddComponent<Text>();
    //--------------------
    public static void Build()
    {
        // Copies the flag set before loading, so a video made ready at the menu is ready in the
        // level.
        Obj("AdsManager").AddComponent<AdsManager>().Video_Ready = Video_Ready;
        GameObject Sound = Obj("SoundController");
        Sound.AddComponent<AudioSource>();
        Sound.AddComponent<SoundController>().InGameMusic = new AudioClip { name = "InGame_Music" };
        // With Mission_No 0 no MissionSelectionUI exists at all.
        if (Mission_No > 0) Obj("MissionSelectionUI").AddComponent<MissionSelectionUI>().Mission_No = Mission_No;

        GameObject Player = Obj("Player");
        Player.AddComponent<Player_BehaviourController>();
        Player.AddComponent<Animator>();
        Player.AddComponent<SphereCollider>().radius = 0.5f;
        Obj("PointLight_Pos", Player, y: 3);

        GameObject GC = Obj("Game_Controller");
        // The controller's AudioSource starts disabled; Program reports its enabled flag as the
        // alarm.
        GC.AddComponent<AudioSource>().enabled = false;
        Game_Controller C = GC.AddComponent<Game_Controller>();
        GameObject Canvas = Obj("Canvas");
        C.mainCanvas = Canvas.AddComponent<Canvas>();

        GameObject Panel = C.Gameplay_Panel = Obj("Gameplay_Panel", Canvas);
        C.GameUI_Texts = new Text[4];
        for (int i = 0; i < 4; i++) C.GameUI_Texts[i] = Txt("GameUI_Texts[" + i + "]", Panel);
        C.GameUI_Texts[3].gameObject.AddComponent<Animator>().enabled = false;
        C.T_E = Txt("T_E", Panel);
        C.GO_Msg = Txt("GO_Msg", Panel);
        C.WC_Btn = Obj("WC_Btn", Panel, false);
        C.Cash_Msg = Obj("Cash_Msg", Panel, false);
        C.TipText = Obj("TipText", Panel, false);
        GameObject JoyPad = Obj("JoyPad", Panel);
        C.Passcode_imgs = Objs("Passcode_imgs", 3, Panel, false);
        C.C_Lock = Obj("C_Lock", Canvas, false);
        C.C_Lock.AddComponent<CodePanel>();
        C.Passcode_Texts = new Text[6];
        // Texts 0 to 2 go one into each passcode image and 3 to 5 all into C_Lock, so each group
        // shows only while its parent is active.
        for (int i = 0; i < 6; i++) C.Passcode_Texts[i] = Txt("Passcode_Texts[" + i + "]", i < 3 ? C.Passcode_imgs[i] : C.C_Lock);

        C.Lvl_Completed = Obj("Lvl_Completed", Canvas, false);
        C.T = Txt("T", C.Lvl_Completed);
        C.Acc = Txt("Acc", C.Lvl_Completed);
        C.Lvl_Failed = Obj("Lvl_Failed", Canvas, false);
        C.Cash_Txt = Txt("Cash_Txt", C.Lvl_Failed);
        C.Msg_Txt = Txt("Msg_Txt", C.Lvl_Failed);
        C.Xp_Img = Obj("Xp_Img", C.Lvl_Failed).AddComponent<Image>();
        C.ContinueBtns = Objs("ContinueBtns", 3, C.Lvl_Failed, false);
        C.Lvl_Paused = Obj("Lvl_Paused", Canvas, false);
        // F_Lock's object is named Lock, the name GameObject.Find and the press command need.
        C.F_Lock = Obj("Lock", Canvas, false);
        C.F_Lock.AddComponent<Moving_Pin>();
        C.Lock_Txt = Txt("Lock_Txt", C.F_Lock);
        C.TouchArea = Obj("TouchArea", Canvas, false);
        C.Tutorial_Panel = Obj("Tutorial_Panel", Canvas);
        C.Tutorial_Panel.AddComponent<MainTutorial>().Panel3 = Obj("Panel3", C.Tutorial_Panel, false);
        C.TIP = Obj("TIP", Canvas, false);
        Hint_Controller Hint = C.TIP.AddComponent<Hint_Controller>();
        Hint.Hints = new Text[] { Txt("Hints[0]", C.TIP), Txt("Hints[1]", C.TIP) };
        Hint.JoyPad = JoyPad;
        C.Fader = Obj("Fader", Canvas);
        C.Fader.AddComponent<gameplay_Fade>();
        C.Fader.AddComponent<Animator>();
        C.GC_Anim = Obj("GC_Anim", Canvas, false);

        // These sit at the scene root, not on the canvas, so Program's screen listing never shows
        // them.
        C.GCA_Part = Objs("GCA_Part", 3, null, false);
        C.Gameplay = Obj("Gameplay");
        C.Animations = Obj("Animations", null, false);
        // The arrow is a child of the player and moves with it; each guard's Start adds itself to
        // this Indicator's list.
        C.indicat = Obj("indicat", Player);
        C.indicat.AddComponent<Indicator>();
        C.Lock_Scene_Changer = Obj("Lock_Scene_Changer", null, false);
        C.Lock_Scene_Changer.AddComponent<Collider>();

        // Prefabs are assets: the guard with its inactive Enemy_E, and the five drops.
        C.Enemy = Obj("Enemy");
        // The tag is set before Asset so each copy carries it, while the template stays out of tag
        // searches.
        C.Enemy.tag = "Enemy";
        C.Enemy.AddComponent<Enemy_Behaviour>().Enemy_E = Obj("Enemy_E", C.Enemy, false);
        Engine.Asset(C.Enemy);
        C.Drop_Objs = new GameObject[5];
        string[] Drops = { "Drop_Bat", "Drop_Pistol", "Drop_Rifle", "Drop_Last", "Drop_Other" };
        for (int i = 0; i < 5; i++) Engine.Asset(C.Drop_Objs[i] = Obj(Drops[i]));

        // Levels: the same places in every level; 2 to 5 guards, 15 levels a mission.
        GameObject[] Jail = { Obj("Jail_0", z: -50), Obj("Jail_1", z: -40) };
        GameObject Start = Obj("Start_Pos", z: -30), Door = Obj("LockPickUp_Door", x: 10, z: -30);
        GameObject[] Spots = new GameObject[5];
        Game_Controller.Enemy_Move_Points[] Moves = new Game_Controller.Enemy_Move_Points[5];
        for (int g = 0; g < 5; g++)
        {
            // Five guard spots along z 0 from x -20 to 20, ten apart, each with a two-point route
            // at z 5 and 15 in line with it.
            Spots[g] = Obj("Enemy_Pos[" + g + "]", x: -20 + 10 * g);
            Moves[g] = new Game_Controller.Enemy_Move_Points
            {
                AttackType = Attacks[g % 4],
                Walk = g % 2 == 1,
                Move_Pos = new GameObject[] { Obj("Move_Pos[" + g + "][0]", x: -20 + 10 * g, z: 5), Obj("Move_Pos[" + g + "][1]", x: -20 + 10 * g, z: 15) }
            };
        }
        C.Levels = new Game_Controller.Level_Design[30];
        for (int l = 0; l < 30; l++)
        {
            // The guard count cycles 2, 3, 4, 5 by level: level 5 has n 3, Timer 75 and
            // Passcode_Provider 2, the last guard's index. Spots[..n] makes a new array, but its
            // elements are the shared objects.
            int n = 2 + l % 4;
            C.Levels[l] = new Game_Controller.Level_Design
            {
                E_NotAlert = 1,
                PlayerInJail_Pos = Jail,
                PlayerStartPosition = Start,
                LockPickUp_Door = Door,
                EnemyPostions = Spots[..n],
                E_Pos = Moves[..n],
                Passcode_Provider = n - 1,
                Timer = 30 + 15 * n,
                Door_LockPick_Time = 30
            };
        }

        // The helicopter flies its path over the yard; its detection sphere hangs below it.
        GameObject Heli = Obj("Helicopter", x: 40, y: 10, z: 40);
        Heli_Behaviour H = Heli.AddComponent<Heli_Behaviour>();
        // The path runs from the start point to (40, 10, -40), 80 units along z at the same
        // height.
        Heli.AddComponent<hoMove>().waypoints = new Vector3[] { new Vector3(40, 10, 40), new Vector3(40, 10, -40) };
        Heli.AddComponent<MapMarker>();
        H.H_Icon = new Sprite[] { new Sprite { name = "Heli_Red" }, new Sprite { name = "Heli_Blue" } };
        H.Heli_light = Obj("Heli_light", Heli);
        H.Heli_light.AddComponent<LineRenderer>();
        H.Rotar = Obj("Rotar", Heli, y: 1);
        H.EndPoint = Obj("EndPoint", Heli, y: -10, z: 5);
        H.PointLight = Obj("PointLight", Heli);
        // Ten units below the helicopter puts the detection sphere at ground height, y 0, where
        // guards and the moved player stand.
        GameObject Det = Obj("Heli_detection", Heli, y: -10);
        Heli_detection D = Det.AddComponent<Heli_detection>();
        D.Heli = Heli;
        D.Sounds = new AudioClip[5];
        for (int i = 0; i < 5; i++) D.Sounds[i] = new AudioClip { name = "Siren_" + i };
        Det.AddComponent<SphereCollider>().radius = 8;
        Det.AddComponent<AudioSource>();

        // Two police cruisers, each with its front-view detector CC two levels under its root.
        C.P_Cruiser = new GameObject[] { Car("P_Cruiser[0]", 50, 5), Car("P_Cruiser[1]", 70, -30) };
    }
    static GameObject Car(string name, float x, float z)
    {
        // Root, Body and CC are made in one expression; CC sits two units ahead of the root along
        // z. Only CC is returned, so P_Cruiser holds the detectors, not the cars.
        GameObject CC = Obj("CC", Obj("Body", Obj(name, x: x, z: z)), z: 2);
        CC.AddComponent<Enemy_FrontView>();
        CC.AddComponent<Collider>();
        return CC;
    }
}
