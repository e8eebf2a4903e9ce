/*
 * Runs one level. Start works out the level index from saved progress and the selected mission,
 * puts the player at the first jail point and spawns one enemy per spawn point, each set up from
 * that level's Level_Design. Update counts down the level timer and, while an active "Lock" object
 * exists, the lock-picking timer. Below 20 seconds it raises the alarm, and at expiry it calls
 * Level_GameOver once, guarded by Time_Chk. Enemy_Count runs on each kill, drops pickups and
 * reveals the passcodes. The win and fail paths end in panels that set Time.timeScale to 0, and
 * the resume, continue and scene buttons set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;

public class Game_Controller : MonoBehaviour
{
    /// <summary>
    /// Set in Start only while still null, so the first controller to start keeps it.
    /// Hint_Controller reads Levels and LevelNo through it.
    /// </summary>
    public static Game_Controller Instance;

    /// <summary>
    /// Zero-based index into Levels. Start overwrites any inspector value, so the print in OnEnable
    /// still shows the inspector value.
    /// </summary>
    public int LevelNo;
    #region Variables
    [HideInInspector]
    public GameObject Player;
    /// <summary>
    /// Indexed by LevelNo. Mission 2 adds 15 to the index, so this array must be long enough for
    /// those offset indices too.
    /// </summary>
    public Level_Design[] Levels;
    /// <summary>
    /// Drop_Objs slots as used by Enemy_Count: 0 bat, 1 pistol, 2 rifle, 3 final-kill drop, 4 the
    /// drop used for Punch or a weapon tier the player already has. ContinueBtns: 0 rewarded video,
    /// 1 pay with cash, 2 the final continue button.
    /// </summary>
    public GameObject[] Drop_Objs, P_Cruiser, ContinueBtns, Passcode_imgs;
    /// <summary>
    /// Slots: 0 kills, 1 level number, 2 health, 3 remaining time (with an Animator that is
    /// switched on under 20 seconds).
    /// </summary>
    public Text[] GameUI_Texts;
    public Text[] Passcode_Texts;
    public Text Acc, T, GO_Msg, T_E, Cash_Txt, Msg_Txt, Lock_Txt;
    /// <summary>
    /// Both count down in seconds of scaled time, so they stop while timeScale is 0.
    /// </summary>
    private float TotalTime, LockTime;
    /// <summary>
    /// Guards against calling Level_GameOver more than once. Level_Complete sets it so running out
    /// of time later fails nothing, and Continue clears it to arm the next timeout.
    /// </summary>
    private bool Time_Chk;
    /// <summary>
    /// Alarm_Chk is shared by both timers, so whichever timer drops below 20 first sets it and the
    /// other timer's branch then does nothing. Lock_Chk marks a failure by the lock timer, so
    /// Call_Lvl_Gpanel hides the "Lock" object.
    /// </summary>
    public bool Alarm_Chk, Lock_Chk;
    public GameObject Enemy, Lvl_Completed, Lvl_Failed, Lvl_Paused, Gameplay_Panel, Cam, Pk_Msg, Medkit, indicat, WC_Btn,
                Cash_Msg, Lock_Scene_Changer, Tutorial_Panel, TipText, Fade_C, GC_Anim, TIP;
    /// <summary>
    /// EnemyKilled counts kills through Enemy_Count. Code holds the most recently generated
    /// passcode.
    /// </summary>
    private int EnemyKilled, Code;
    public GameObject[] All_Enemies, GCA_Part;
    public Image Xp_Img;
    /// <summary>
    /// The passcode at the randomly chosen real index, set during the reveal in Enemy_Count.
    /// </summary>
    public int PassCode;
    public GameObject Gameplay, Animations, F_Lock, C_Lock, Fader, TouchArea;
    public AudioClip GamePlayMusic, Alarm;
    public Canvas mainCanvas;
    #endregion
    #region Level design
    /// <summary>
    /// Set in Start and cleared after the first OnGameFail, so that call happens at most once per
    /// scene load.
    /// </summary>
    private bool runAdOnce;

    /// <summary>
    /// Per-level setup. PlayerInJail_Pos needs at least two entries: index 0 is used in Start and
    /// index 1 in ChangeFirstScene.
    /// </summary>
    [System.Serializable]
    public class Level_Design
    {
        public string Level_name;
        /// <summary>
        /// The first E_NotAlert spawned enemies get First_Enemy, e.g. 2 marks enemies 0 and 1.
        /// </summary>
        public int E_NotAlert;
        public GameObject[] PlayerInJail_Pos;
        public GameObject PlayerStartPosition;
        public GameObject LockPickUp_Door;
        public GameObject Passcode_Door;
        /// <summary>
        /// One enemy is spawned per entry, and the count is also the number of guards to kill.
        /// E_Pos is read with the same index, so it needs at least as many entries.
        /// </summary>
        public GameObject[] EnemyPostions;
        public GameObject[] CCTVS;
        public Enemy_Move_Points[] E_Pos;
        /// <summary>
        /// Compared for equality with EnemyKilled after each kill, so the passcodes appear on
        /// exactly that kill.
        /// </summary>
        public int Passcode_Provider;
        /// <summary>
        /// Seconds. Also used in Call_Lvl_Cpanel to work out the time taken.
        /// </summary>
        public float Timer;
        public float Door_LockPick_Time;
    }
    [System.Serializable]
    public class Enemy_Move_Points
    {
        public GameObject[] Move_Pos;
        public bool Walk;
        /// <summary>
        /// Start matches this against "Unarmed", "Knife", "Pistol" and "Rifle". Any other text
        /// leaves EnemyType as the prefab sets it.
        /// </summary>
        public string AttackType;
        public enum AT { Unarmed, Knife, Pistol, Rifle };
    }
    #endregion
    //--------------------
    void OnEnable()
    {
        // Hands the canvas to the ads manager and hides the banner during play.
        if (AdsManager.Instance)
        {
            AdsManager.Instance.CanvasObj = mainCanvas.gameObject;
            AdsManager.Instance.HideBanner();
            print("LevelNo: " + LevelNo);
        }
    }
    //--------------------
    void Start()
    {
        if (AdsManager.Instance)
        {
            AdsManager.Instance.HideBanner();
        }
        // The touch area is shown only while the "TA" flag is unset, so it appears on the first
        // run only.
        if (PlayerPrefs.GetInt("TA") == 0)
        {
            TouchArea.SetActive(true);
            PlayerPrefs.SetInt("TA", 1);
        }
        if (Instance == null) { Instance = this; }
        Player = GameObject.Find("Player");

        if (MissionSelectionUI.instance)
        {
            // The saved "Level" is 1-based. For example, saved 3 gives LevelNo 17 in mission 2 and
            // 2 otherwise.
            if (MissionSelectionUI.instance.Mission_No == 2)
            {
                LevelNo = (PlayerPrefs.GetInt("Level") - 1) + 15;
            }
            else LevelNo = PlayerPrefs.GetInt("Level") - 1;
        }
        else LevelNo = PlayerPrefs.GetInt("Level") - 1;

        // Shown 1-based, e.g. LevelNo 17 displays "18".
        GameUI_Texts[1].text = (LevelNo + 1).ToString();

        Player.transform.position = Levels[LevelNo].PlayerInJail_Pos[0].transform.position;
        // The trigger is renamed "Lock_D" and placed on the lock-pick door. Enemy_Count activates
        // it when the passcodes appear.
        Lock_Scene_Changer.transform.position = Levels[LevelNo].LockPickUp_Door.transform.position;
        Lock_Scene_Changer.name = "Lock_D";
        TotalTime = Levels[LevelNo].Timer;
        LockTime = Levels[LevelNo].Door_LockPick_Time;
        T_E.text = Levels[LevelNo].EnemyPostions.Length.ToString();

        //Active Enemies
        for (int ew = 0; ew <= Levels[LevelNo].EnemyPostions.Length - 1; ew++)
        {
            GameObject En = Instantiate(Enemy, Levels[LevelNo].EnemyPostions[ew].transform, false);
            En.transform.position = Levels[LevelNo].EnemyPostions[ew].transform.position;
            En.transform.rotation = Levels[LevelNo].EnemyPostions[ew].transform.rotation;

            En.GetComponent<Enemy_Behaviour>().Enemy_E.SetActive(true);
            En.transform.SetParent(null);
            switch (Levels[LevelNo].E_Pos[ew].AttackType)
            {
                case "Unarmed":
                    En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Unarmed;
                    break;
                case "Knife":
                    En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Knife_Or_Rod;
                    break;
                case "Pistol":
                    En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Pistol;
                    break;
                case "Rifle":
                    En.GetComponent<Enemy_Behaviour>().EnemyType = EnemyCommonBehaviour.State.Rifle;
                    break;
            }

            if (Levels[LevelNo].E_Pos[ew].Walk == false)
            {
                En.GetComponent<Enemy_Behaviour>().StartState = Enemy_Behaviour.Enemy_StartState.Idle;
            }
            else
            {
                En.GetComponent<Enemy_Behaviour>().StartState = Enemy_Behaviour.Enemy_StartState.Walk2D;

                // A new array sized to Move_Pos is filled entry by entry. Idle enemies keep
                // whatever destinations the prefab has.
                En.GetComponent<Enemy_Behaviour>().Enemy_Destinations = new GameObject[Levels[LevelNo].E_Pos[ew].Move_Pos.Length];
                for (int i = 0; i <= Levels[LevelNo].E_Pos[ew].Move_Pos.Length - 1; i++)
                {
                    En.GetComponent<Enemy_Behaviour>().Enemy_Destinations[i] = Levels[LevelNo].E_Pos[ew].Move_Pos[i];
                }
            }

            if (ew < Levels[LevelNo].E_NotAlert)
            {
                En.GetComponent<Enemy_Behaviour>().First_Enemy = true;
            }
        }

        if (Constants.isMusicOn() && SoundController.instance)
        {
            SoundController.instance.PlayInGameMusic();
        }
        if (PlayerPrefs.GetInt("WeaponPicked", 0) >= 1)
        {
            WC_Btn.SetActive(true);
        }

        // TIP is activated 0.25 s after Start through a name-based Invoke.
        Invoke("OpenHint", .25f);

        runAdOnce = true;
    }

    void OpenHint()
    {
        TIP.SetActive(true);
    }
    //---------------------
    public void CloseT_Panel()
    {

        TouchArea.SetActive(false);
    }
    //---------------------
    public void Show_Tip()
    {
        print("I am GOGO");
        // The "Tip" flag makes the tip appear only once across sessions. Stop_Tip hides it after
        // 7.5 s.
        if (PlayerPrefs.GetInt("Tip", 0) == 0)
        {
            TipText.SetActive(true);
            PlayerPrefs.SetInt("Tip", 1);
            StartCoroutine(Stop_Tip());
        }
    }
    IEnumerator Stop_Tip()
    {
        yield return new WaitForSeconds(7.5f);
        TipText.SetActive(false);
    }
    //-------------------- 
    public void ChangeFirstScene()
    {
        // Moves the player to the second jail point.
        Player.transform.position = Levels[LevelNo].PlayerInJail_Pos[1].transform.position;
    }
    //-------------------------
    public void ChangeFinalScene()
    {
        // Moves the player to the level's start position.
        Player.transform.position = Levels[LevelNo].PlayerStartPosition.transform.position;
    }

    public void Alert_AllCrusiers()
    {
        // Every P_Cruiser entry must carry an Enemy_FrontView.
        for (int i = 0; i <= P_Cruiser.Length - 1; i++)
        {
            P_Cruiser[i].GetComponent<Enemy_FrontView>().Kill_Colliders();
        }
    }
    //----------------------------
    public void Enemy_Count(GameObject E)
    {
        Enemy_Behaviour E_B = E.GetComponent<Enemy_Behaviour>();
        GameObject G;
        // True for every kill but the last. With 5 spawn points, kills 1 to 4 see EnemyKilled 0 to
        // 3 and take this branch, and the fifth sees 4 and falls through to the Drop_Objs[3] drop.
        if ((Levels[LevelNo].EnemyPostions.Length - 1) > EnemyKilled)
        {
            EnemyKilled += 1;
            indicat.GetComponent<Indicator>().Enemies.Remove(E);
            StartCoroutine(Destroy_E(E));
            // The drop matches the enemy's attack. If the saved "Weapon" tier already covers it (1
            // bat, 2 pistol, 3 rifle), Drop_Objs[4] is dropped instead. An unmatched attack name
            // drops nothing.
            switch (E_B.Enemy_Attack)
            {
                case "Punch":
                    G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    // Each drop is raised one unit above the enemy's position.
                    G.transform.position = G.transform.position + new Vector3(0, 1, 0);
                    break;
                case "BatAttack":

                    if (PlayerPrefs.GetInt("Weapon") >= 1)
                    {
                        G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        G = Instantiate(Drop_Objs[0], E.transform.position, Quaternion.identity);
                    }
                    G.transform.position = G.transform.position + new Vector3(0, 1, 0);
                    break;
                case "PistolFire":

                    if (PlayerPrefs.GetInt("Weapon") >= 2)
                    {
                        G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        // The pistol drop alone is rotated 90 degrees about Z.
                        G = Instantiate(Drop_Objs[1], E.transform.position, Quaternion.Euler(0, 0, 90));
                    }
                    G.transform.position = G.transform.position + new Vector3(0, 1, 0);
                    break;
                case "RifleFire":

                    if (PlayerPrefs.GetInt("Weapon") >= 3)
                    {
                        G = Instantiate(Drop_Objs[4], E.transform.position, Quaternion.identity);
                    }
                    else
                    {
                        G = Instantiate(Drop_Objs[2], E.transform.position, Quaternion.identity);
                    }
                    G.transform.position = G.transform.position + new Vector3(0, 1, 0);
                    break;

            }
        }
        else
        {
            G = Instantiate(Drop_Objs[3], E.transform.position, Quaternion.identity);
            G.transform.position = G.transform.position + new Vector3(0, 1, 0);
            EnemyKilled += 1;
            StartCoroutine(Destroy_E(E));
            indicat.GetComponent<Indicator>().Enemies.Remove(E);
        }
        if (EnemyKilled == Levels[LevelNo].Passcode_Provider)
        {
            // Real_Code_Index picks which of the first three codes is the real one; Passcode_Texts
            // needs at least three entries beyond Passcode_imgs for the mirrored copies at i + 3.
            int Real_Code_Index = Random.Range(0, 3);
            for (int i = 0; i <= Passcode_imgs.Length - 1; i++)
            {
                Passcode_imgs[i].SetActive(true);
                // Each image gets its own random code, so only the one at Real_Code_Index opens the
                // door; codes lie in 1111 to 9998 since the upper bound is exclusive.
                Code = Random.Range(1111, 9999);
                Passcode_Texts[i].text = Code.ToString();
                // The mirror slots use the same value, so both copies always show the same code.
                Passcode_Texts[i + 3].text = Code.ToString();
                if (Real_Code_Index == i)
                {
                    PassCode = Code;
                }
            }
            // Activating the lock-pick door trigger here makes the door usable only after the
            // passcodes exist.
            Lock_Scene_Changer.SetActive(true);
            // Shows tutorial panel 3, after 3 s, until "Tutorial_Shown" is saved as 1.
            if (PlayerPrefs.GetInt("Tutorial_Shown") != 1)
            {
                StartCoroutine(Tutorial());
            }
        }
        Count_EnemyKilled();
    }
    IEnumerator Tutorial()
    {
        yield return new WaitForSeconds(3f);
        Tutorial_Panel.GetComponent<MainTutorial>().Active_Panel3();
    }
    //-----------------------
    IEnumerator Destroy_E(GameObject En)
    {
        // The 1.5 s delay keeps the body in the scene briefly after the kill.
        yield return new WaitForSeconds(1.5f);
        Destroy(En);
    }
    //-------------------
    void Update()
    {

        // Time.deltaTime is 0 while timeScale is 0, so the timer pauses on the pause and result
        // panels.
        TotalTime = TotalTime - Time.deltaTime;
        // The cast truncates toward zero. TotalTime -0.5 still reads 0 and shows "0 Secs", so game
        // over comes only once TotalTime reaches -1.
        if ((int)TotalTime >= 0)
        {
            GameUI_Texts[3].text = ((int)TotalTime).ToString() + " Secs";
            // Below 20 means the display reads 19 or less.
            if ((int)TotalTime < 20)
            {
                if (!Alarm_Chk)
                {
                    if (GameObject.FindGameObjectWithTag("Enemy") != null)
                    {
                        // Each tagged enemy gets the "Alert" message once, when the alarm first
                        // fires.
                        All_Enemies = GameObject.FindGameObjectsWithTag("Enemy");
                        for (int i = 0; i <= All_Enemies.Length - 1; i++)
                        {
                            All_Enemies[i].SendMessage("Alert");
                        }
                    }
                    GameUI_Texts[3].GetComponent<Animator>().enabled = true;
                    GO_Msg.text = "There is no place to Run!,All Guards are Alert,now";
                    if (Constants.isSoundOn())
                    {
                        gameObject.GetComponent<AudioSource>().enabled = true;
                    }
                    Alarm_Chk = true;
                }
            }
        }
        else
        {
            if (!Time_Chk)
            {
                Level_GameOver();
                Time_Chk = true;
            }
        }
        //----------------

        GameObject L = GameObject.Find("Lock");
        if (L)
        {
            LockTime = LockTime - Time.deltaTime;
            if ((int)LockTime >= 0)
            {
                Lock_Txt.text = "Remaining Time : " + ((int)LockTime).ToString();
                if ((int)LockTime < 20)
                {
                    if (!Alarm_Chk)
                    {
                        if (Constants.isSoundOn())
                        {
                            gameObject.GetComponent<AudioSource>().enabled = true;
                        }
                        Alarm_Chk = true;
                    }
                }
            }
            else
            {
                if (!Time_Chk)
                {
                    // Setting False_Lock makes Level_GameOver skip the continue buttons, and
                    // Lock_Chk makes the fail panel hide the lock.
                    Lock_Chk = true;
                    F_Lock.GetComponent<Moving_Pin>().False_Lock = true;
                    Level_GameOver();
                    Time_Chk = true;
                }
            }
        }
    }
    //-----------------
    public void Count_EnemyKilled()
    {
        GameUI_Texts[0].text = EnemyKilled.ToString();
    }
    //-----------------
    public void Count_Health(float Life)
    {
        GameUI_Texts[2].text = Life.ToString() + "%";
    }
    //-----------------

    IEnumerator StartPlayerDanceAnim()
    {
        // The win sequence waits 10 s of dance, then 2 s and 5 s in Game_Complete_Anim, then 1 s
        // in Call_Lvl_Cpanel: 18 s before the panel.
        Player.GetComponent<Player_BehaviourController>().PlayerDanceOnWinning();
        yield return new WaitForSeconds(10f);
        StartCoroutine(Game_Complete_Anim());
        GC_Anim.SetActive(true);
    }
    //-----------------
    public void Level_Complete()
    {
        print("level completed");
        StartCoroutine(StartPlayerDanceAnim());
        // The level is over, so the time limit or lock running out during the win sequence fails nothing.
        Time_Chk = true;

        Gameplay_Panel.SetActive(false);
        Player.GetComponent<Player_BehaviourController>().PlayerBehaviour_OnBtnReleased();
        gameObject.GetComponent<AudioSource>().enabled = false;
        // Index 14 is the level just below the mission-2 offset of 15. The "Once" flag writes the
        // unlock here only the first time, while Call_Lvl_Cpanel writes it on every such win.
        if (LevelNo == 14)
        {
            if (PlayerPrefs.GetInt("Once", 0) == 0)
            {
                PlayerPrefs.SetString("unlockedMissions", "2_1");
                PlayerPrefs.SetInt("Once", 1);
            }
        }
        if (Constants.isSoundOn())
        {
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
    IEnumerator Game_Complete_Anim()
    {
        yield return new WaitForSeconds(2f);
        Player.SetActive(false);
        // GCA_Part needs at least three entries, since N is 0, 1 or 2.
        int N = Random.Range(0, 3);
        GCA_Part[N].SetActive(true);
        yield return new WaitForSeconds(5f);
        StartCoroutine(Call_Lvl_Cpanel());
    }

    //--------------
    IEnumerator Call_Lvl_Cpanel()
    {
        yield return new WaitForSeconds(1f);
        GC_Anim.SetActive(false);
        // Time taken equals Timer minus what is left. For example, Timer 180 and TotalTime 42.7
        // give 137.3, shown as "137 Secs".
        T.text = ((int)((Levels[LevelNo].Timer) - TotalTime)).ToString() + " Secs";
        // The accuracy shown is random, from 70 to 89.
        Acc.text = UnityEngine.Random.Range(70, 90).ToString() + "%";
        Lvl_Completed.SetActive(true);
        Singleton<GameController>.Instance.UnlockNextStage();

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGameComplete();
        }
        if (LevelNo == 14)
        {
            PlayerPrefs.SetString("unlockedMissions", "2_1");
        }
        // Freezes play. RestartBtn and MenuBtn set timeScale back to 1 before loading.
        Time.timeScale = 0;
    }
    //--------------
    public void Level_Paused()
    {
        Gameplay_Panel.SetActive(false);
        Lvl_Paused.SetActive(true);
        // The pause panel freezes play until ResumeBtn.
        Time.timeScale = 0;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnGamePause();
        }
    }
    //-------------
    public void Level_GameOver()
    {
        Gameplay_Panel.SetActive(false);
        Player.GetComponent<Player_BehaviourController>().PlayerBehaviour_OnBtnReleased();
        StartCoroutine(Call_Lvl_Gpanel());
        Msg_Txt.text = string.Empty;
        Cash_Txt.text = PlayerPrefs.GetInt("Cash").ToString();

        // Image.fillAmount uses 0 to 1, so the saved "Xp" is read as that fraction.
        Xp_Img.fillAmount = PlayerPrefs.GetFloat("Xp");

        // A continue is offered only when neither the lock nor the code panel failed. The video
        // button is shown if a rewarded video is ready, and the cash button otherwise.
        if (F_Lock.GetComponent<Moving_Pin>().False_Lock == false && C_Lock.GetComponent<CodePanel>().False_Code == false)
        {
            if (AdsManager.Instance && AdsManager.Instance.HasRewardedVideo())
                ContinueBtns[0].SetActive(true);
            else
                ContinueBtns[1].SetActive(true);
        }

        if (Constants.isSoundOn())
        {
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
    }
    IEnumerator Call_Lvl_Gpanel()
    {
        // This wait runs while timeScale is still 1, and the timescale drops to 0 only at the end.
        yield return new WaitForSeconds(2f);
        Gameplay_Panel.SetActive(false);
        Lvl_Failed.SetActive(true);
        if (AdsManager.Instance && runAdOnce)
        {
            AdsManager.Instance.OnGameFail();
            runAdOnce = false;
        }
        if (Lock_Chk)
        {
            // Find succeeds here only if the lock object is still active.
            GameObject.Find("Lock").SetActive(false);
        }
        Time.timeScale = 0;
    }

    //-------------
    public void ResumeBtn()
    {
        Gameplay_Panel.SetActive(true);
        Lvl_Paused.SetActive(false);
        Time.timeScale = 1;
    }
    //--------------
    public void RestartBtn()
    {
        // Time.timeScale is global and survives scene loads, so it is reset before reloading.
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnReplayButton();
        }
    }
    //---------------
    public void MenuBtn()
    {
        Time.timeScale = 1;
        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnHomeButton();
        }
        SceneManager.LoadScene(0);
    }
    //----------------------
    //---------------
    public void Vid_Continue_Btn()
    {
        ContinueBtns[0].SetActive(false);
        if (AdsManager.Instance)
        {
            if (AdsManager.Instance.HasRewardedVideo())
            {
                // The handler unsubscribes itself after any result. The video button is hidden
                // first, so one press adds one subscription.
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.Continue, 0);
            }
        }
    }

    private void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
    {
        // Only a completed video of the Continue type grants the final continue button.
        if (_result == RewardVideoResults.Complete)
        {
            if (_rewardType == RewardType.Continue)
            {
                Active_Continue_btn();
            }
        }

        if (AdsManager.Instance)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
        }
    }
    //---------------
    public void Cash_Continue_Btn()
    {
        ContinueBtns[1].SetActive(false);
        // A continue costs 500 cash, which is deducted and saved before the button appears.
        if (PlayerPrefs.GetInt("Cash") >= 500)
        {
            PlayerPrefs.SetInt("Cash", (PlayerPrefs.GetInt("Cash") - 500));
            Cash_Txt.text = PlayerPrefs.GetInt("Cash").ToString();
            Active_Continue_btn();
        }
        else
        {
            Msg_Txt.text = "SORRY,NOT ENOUGH CASH!";
        }
    }
    //-------------------
    public void Active_Continue_btn()
    {
        ContinueBtns[2].SetActive(true);
        Msg_Txt.text = "PRESS CONTINUE BUTTON TO RETURN TO GAME";
    }
    //----------------
    public void Continue()
    {
        ContinueBtns[2].SetActive(false);
        Player.GetComponent<Player_BehaviourController>().Return_Back_toLife();
        Gameplay_Panel.SetActive(true);
        Lvl_Failed.SetActive(false);
        GameUI_Texts[3].GetComponent<Animator>().enabled = false;
        Time.timeScale = 1;
        // Reviving grants at least 100 s, e.g. a timeout at -1 becomes 100. Alarm_Chk stays set,
        // so the under-20 alert does not repeat.
        if (TotalTime <= 100f)
        {
            TotalTime = 100f;
        }
        // Clearing this arms the next timeout, which would otherwise never call Level_GameOver
        // again.
        Time_Chk = false;
        if (Constants.isSoundOn())
        {
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
        Fader.SetActive(false);
    }
    //----------------
    public void Cash_Picked()
    {
        Cash_Msg.SetActive(true);
        // The cash message disappears after 1.5 s.
        StartCoroutine(Stop_CashMsg());
    }
    IEnumerator Stop_CashMsg()
    {
        yield return new WaitForSeconds(1.5f);
        Cash_Msg.SetActive(false);
    }


    public void Call_Animation()
    {
        // Swaps Gameplay for Animations after 2 s.
        StartCoroutine(Call_Animations());
    }
    public IEnumerator Call_Animations()
    {
        yield return new WaitForSeconds(2f);
        Animations.SetActive(true);
        Gameplay.SetActive(false);
    }
}
