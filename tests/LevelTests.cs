/*
 * Runs the level scene end to end: Play wipes PlayerPrefs, resets Time.timeScale, seeds the saved
 * level, cash, weapon and tutorial flag, sets Level_Scene's static mission and video flags, and
 * loads. Each test then advances time with Level_Scene.Wait or Engine.Step and checks the panels,
 * texts and objects of the Game_Controller singleton. Close_Hint comes before timed checks because
 * the opening hint freezes time. PlayerPrefs, the time scale, the singleton and Level_Scene's
 * flags are static and shared between tests, so the assembly attribute below stops tests from
 * running in parallel.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the level scene that example/ builds, on the engine stand-in's frames.
public class LevelTests
{
    /// <summary>
    /// Read anew on each use, so after a restart or scene load it names the current controller;
    /// Pause_resume_restart_and_menu keeps the old one in a local to compare against.
    /// </summary>
    static Game_Controller GC => Game_Controller.Instance;

    /// <summary>
    /// Clearing PlayerPrefs first keeps keys written by earlier tests, such as UnlockedLevels or
    /// Xp, out of this run. The time scale is reset because the hint, pause and failure leave it at
    /// 0.
    /// </summary>
    static void Play(int level = 1, int mission = 0, bool video = false, int cash = 0, int weapon = 0, int tutorialShown = 0)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Level", level);
        PlayerPrefs.SetInt("Cash", cash);
        PlayerPrefs.SetInt("Weapon", weapon);
        PlayerPrefs.SetInt("Tutorial_Shown", tutorialShown);
        Level_Scene.Mission_No = mission;
        Level_Scene.Video_Ready = video;
        Level_Scene.Load();
    }
    /// <summary>
    /// By 0.4 s the hint is open and time is frozen (see Hint_freezes_time_until_closed); sending
    /// Close sets the time scale back to 1.
    /// </summary>
    static void Close_Hint()
    {
        Level_Scene.Wait(0.4f);
        GC.TIP.SendMessage("Close");
    }
    static GameObject[] Guards() => GameObject.FindGameObjectsWithTag("Enemy");
    /// <summary>
    /// Parses the part of the timer text before its first space as whole seconds.
    /// </summary>
    static int Secs() => int.Parse(GC.GameUI_Texts[3].text.Split(' ')[0]);
    static Vector3 Pos(string name) => GameObject.Find(name).transform.position;

    /// <summary>
    /// Missions 0 and 1 show the stored Level (3 here), while mission 2 shows level 16 although
    /// Level is stored as 1.
    /// </summary>
    [Theory]
    [InlineData(0, 3, 3)]
    [InlineData(1, 3, 3)]
    [InlineData(2, 1, 16)]
    public void Level_start_picks_the_level_spawns_its_guards_and_opens_the_hint(int mission, int stored, int shown)
    {
        Play(stored, mission);
        PlayerPrefs.SetInt("WeaponPicked", 1);
        // Loads the scene a second time, so the TouchArea check below sees a repeat load rather
        // than the first one.
        Level_Scene.Load();
        Assert.Equal(shown.ToString(), GC.GameUI_Texts[1].text);
        // The expected guard count comes from the chosen level's spawn positions and must match
        // the T_E counter.
        int n = GC.Levels[shown - 1].EnemyPostions.Length;
        Assert.Equal(n.ToString(), GC.T_E.text);
        Level_Scene.Wait(0.2f);
        Enemy_Behaviour[] E = Guards().Select(g => g.GetComponent<Enemy_Behaviour>()).ToArray();
        // The guards' attacks follow this fixed order, cut to the level's count; for example,
        // three guards give Punch, BatAttack, PistolFire.
        Assert.Equal(new[] { "Punch", "BatAttack", "PistolFire", "RifleFire", "Punch" }.Take(n), E.Select(e => e.Enemy_Attack));
        Assert.Equal(Enemy_Behaviour.Enemy_StartState.Walk2D, E[1].StartState);
        Assert.Equal(Enemy_Behaviour.Enemy_StartState.Idle, E[0].StartState);
        Assert.True(E[1].transform.position.z > 0 && E[0].transform.position.z == 0); // walking to its first Move_Pos
        Assert.True(E[0].Enemy_E.activeInHierarchy && E[0].First_Enemy && !E[1].First_Enemy);
        Assert.Equal(Pos("Jail_0"), GC.Player.transform.position);
        Assert.Equal("Lock_D", GC.Lock_Scene_Changer.name);
        Assert.Equal(Pos("LockPickUp_Door"), GC.Lock_Scene_Changer.transform.position);
        Assert.True(GC.WC_Btn.activeSelf);
        Assert.False(GC.TouchArea.activeSelf); // shown on the first load only
        Assert.False(GC.TIP.activeSelf);
        // The hint opens between 0.2 and 0.3 s after the load.
        Level_Scene.Wait(0.1f);
        Assert.True(GC.TIP.activeSelf);
    }

    [Fact]
    public void Hint_freezes_time_until_closed()
    {
        // This is the first load after PlayerPrefs were cleared, so the TouchArea is still shown.
        Play(2);
        Assert.True(GC.TouchArea.activeSelf);
        Level_Scene.Wait(0.4f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameObject.Find("JoyPad"));
        Assert.Equal("GUARDS TO KILL = 3. FOLLOW RED ARROW TO FIND GUARDS.", GameObject.Find("Hints[0]").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("TIME LIMIT = 75 SECONDS.", GameObject.Find("Hints[1]").GetComponent<UnityEngine.UI.Text>().text);
        GC.TIP.SendMessage("Close");
        Assert.Equal(1, Time.timeScale);
        Assert.True(GameObject.Find("JoyPad") && !GC.TIP.activeSelf);
    }

    [Fact]
    public void Time_limit_counts_down_alerts_the_guards_and_fails_the_level_once()
    {
        Play();
        Close_Hint();
        Level_Scene.Wait(5);
        // After 5 s of play the timer reads 54.
        Assert.Equal(54, Secs());
        // At 39 s the timer shows 20 and the alert has not fired yet. One more second triggers it,
        // switching on the controller's AudioSource and the timer's animator.
        Level_Scene.Wait(34);
        Assert.Equal(20, Secs());
        Assert.False(GC.GetComponent<AudioSource>().enabled);
        Level_Scene.Wait(1);
        Assert.Equal("There is no place to Run!,All Guards are Alert,now", GC.GO_Msg.text);
        Assert.True(GC.GetComponent<AudioSource>().enabled && GC.GameUI_Texts[3].GetComponent<Animator>().enabled);
        Level_Scene.Wait(5);
        GameObject[] G = Guards();
        Assert.Equal(Pos("Enemy_Pos[0]"), G[0].transform.position); // the first E_NotAlert guard stays
        Assert.True(G[1].transform.position.z < 5); // heading for the player in jail
        // About 63 s in, the time has run out and the failure panel is up.
        Level_Scene.Wait(18);
        Assert.True(GC.Lvl_Failed.activeSelf);
        GC.Cash_Continue_Btn();
        // With 0 cash the cash continue is refused, so the third continue button stays off.
        Level_Scene.Wait(1);
        Assert.Equal("SORRY,NOT ENOUGH CASH!", GC.Msg_Txt.text); // a second fail would clear it
        Assert.False(GC.ContinueBtns[2].activeSelf);
    }

    [Fact]
    public void Lock_pick_time_runs_out_into_a_failure_without_continue()
    {
        Play();
        Close_Hint();
        // One kill comes first; standing on the lock changer then opens the lock scene on the next
        // step.
        GC.Enemy_Count(Guards()[0]);
        GC.Player.transform.position = GC.Lock_Scene_Changer.transform.position;
        Engine.Step(0);
        Assert.True(GameObject.Find("Lock"));
        Level_Scene.Wait(5.5f);
        // The lock timer shows 24 after 5.5 s, and 28 s more run it out.
        Assert.Equal("Remaining Time : 24", GC.Lock_Txt.text);
        Level_Scene.Wait(28);
        Assert.True(GC.Lvl_Failed.activeSelf);
        Assert.DoesNotContain(GC.ContinueBtns, b => b.activeSelf);
        // A lock-pick failure offers no continue button, and F_Lock is hidden.
        Assert.False(GC.F_Lock.activeSelf);
    }

    [Theory]
    [InlineData(0, 0, "Drop_Other Drop_Bat Drop_Pistol Drop_Rifle Drop_Last")]
    [InlineData(3, 1, "Drop_Other Drop_Other Drop_Other Drop_Other Drop_Last")]
    public void Kills_drop_by_weapon_and_issue_the_passcode(int weapon, int tutorialShown, string drops)
    {
        // With Weapon 0 the first four guards drop by their attack; with Weapon 3 all four drop
        // Drop_Other. The fifth always drops Drop_Last.
        Play(4, weapon: weapon, tutorialShown: tutorialShown);
        Close_Hint();
        GameObject[] G = Guards();
        string[] D = drops.Split(' ');
        for (int i = 0; i < 5; i++)
        {
            GC.Enemy_Count(G[i]);
            // Passcode images appear from the fourth kill on (i = 3).
            Assert.Equal(i >= 3, GC.Passcode_imgs[0].activeSelf);
            GameObject Drop = GameObject.Find(D[i] + "(Clone)");
            // Each drop spawns one unit above the killed guard and is found by the "(Clone)"
            // suffix that instantiated copies get.
            Assert.Equal(G[i].transform.position + Vector3.up, Drop.transform.position);
            Object.Destroy(Drop); // picked up
            // The kill counter is checked only after the drop is destroyed and a step has run.
            Engine.Step(0);
            Assert.Equal((i + 1).ToString(), GC.GameUI_Texts[0].text);
            if (i != 3) continue;
            Assert.All(GC.Passcode_imgs, p => Assert.True(p.activeSelf));
            string[] Codes = GC.Passcode_Texts.Take(3).Select(t => t.text).ToArray();
            // The passcode appears twice, with the last three texts copying the first three, and
            // one of them is GC.PassCode.
            Assert.Equal(Codes, GC.Passcode_Texts.Skip(3).Select(t => t.text));
            Assert.Contains(GC.PassCode.ToString(), Codes);
            Assert.True(GC.Lock_Scene_Changer.activeSelf);
            GameObject Panel3 = GC.Tutorial_Panel.GetComponent<MainTutorial>().Panel3;
            // Panel3 of the tutorial opens between 2.9 and 3.1 s after the fourth kill, and only
            // when Tutorial_Shown was 0.
            Level_Scene.Wait(2.9f);
            Assert.False(Panel3.activeSelf);
            Level_Scene.Wait(0.2f);
            Assert.Equal(tutorialShown == 0, Panel3.activeSelf); // once
        }
    }

    [Fact]
    public void Level_complete_dances_then_shows_the_panel_and_unlocks()
    {
        Play(15);
        Close_Hint();
        Level_Scene.Wait(80); // the time runs out during the win sequence
        // Level_Complete hides gameplay at once. GC_Anim is up by 10 s; by 12 s the player is
        // hidden and one GCA_Part is active; by 18 s the completed panel has replaced the
        // animation.
        GC.Level_Complete();
        Assert.False(GC.Gameplay_Panel.activeSelf);
        Level_Scene.Wait(10);
        Assert.True(GC.GC_Anim.activeSelf);
        Level_Scene.Wait(2);
        Assert.False(GC.Player.activeSelf);
        Assert.Single(GC.GCA_Part, p => p.activeSelf);
        Level_Scene.Wait(6);
        Assert.True(GC.Lvl_Completed.activeSelf && !GC.GC_Anim.activeSelf);
        // The panel reports 98 Secs and an accuracy from 70 to 89 percent.
        Assert.Equal("98 Secs", GC.T.text);
        Assert.InRange(int.Parse(GC.Acc.text.TrimEnd('%')), 70, 89);
        // Completing level 15 unlocks level 16 and records mission "2_1".
        Assert.Equal(16, PlayerPrefs.GetInt("UnlockedLevels"));
        Assert.Equal("2_1", PlayerPrefs.GetString("unlockedMissions"));
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// With ads false, AdsManager.Instance is cleared so the level plays without an ad manager. Xp
    /// 0.5 gives the expected bar fill.
    /// </summary>
    static void Fail(bool video, int cash, bool ads = true)
    {
        Play(video: video, cash: cash);
        if (!ads) AdsManager.Instance = null;
        PlayerPrefs.SetFloat("Xp", 0.5f);
        Close_Hint();
        Level_Scene.Wait(60.8f); // the time runs out
        Assert.Equal("Idle", GC.Player.GetComponent<Animator>().lastTrigger);
        // The failure panel appears between 1.7 and 2.1 s after the idle trigger, and time stops
        // with it.
        Level_Scene.Wait(1.7f);
        Assert.False(GC.Lvl_Failed.activeSelf);
        Level_Scene.Wait(0.4f);
        Assert.True(GC.Lvl_Failed.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Theory]
    [InlineData(false, true)]
    [InlineData(true, true)]
    [InlineData(false, false)]
    public void Level_failed_shows_cash_xp_and_the_continue_on_offer(bool video, bool ads)
    {
        Fail(video, 300, ads);
        Assert.Equal("300", GC.Cash_Txt.text);
        Assert.Equal(0.5f, GC.Xp_Img.fillAmount);
        // Button 0 is offered when a video is ready and button 1 otherwise, even without an ad
        // manager. Button 2 stays hidden until a continue is bought.
        Assert.Equal(new[] { video, !video, false }, GC.ContinueBtns.Select(b => b.activeSelf));
    }

    [Theory]
    [InlineData(false, 600, 100)]
    [InlineData(true, 0, 0)]
    public void Continue_gives_the_player_100_seconds_more(bool video, int cash, int cashLeft)
    {
        Fail(video, cash);
        if (video) GC.Vid_Continue_Btn(); else GC.Cash_Continue_Btn();
        // The cash continue takes 500 of 600, while the video continue leaves the 0 cash
        // untouched.
        Assert.Equal(cashLeft, PlayerPrefs.GetInt("Cash"));
        Assert.True(GC.ContinueBtns[2].activeSelf);
        // Continue restores full health and grants 100 s: the timer shows 99 after 0.1 s, and the
        // failure returns within 103.5 s.
        GC.Continue();
        Assert.Equal("100%", GC.GameUI_Texts[2].text);
        Assert.True(GC.Gameplay_Panel.activeSelf && !GC.Lvl_Failed.activeSelf && !GC.Fader.activeSelf);
        Level_Scene.Wait(0.1f);
        Assert.Equal(99, Secs());
        Level_Scene.Wait(103.5f);
        Assert.True(GC.Lvl_Failed.activeSelf);
    }

    [Fact]
    public void Pause_resume_restart_and_menu()
    {
        Play();
        Close_Hint();
        GC.Level_Paused();
        Assert.True(GC.Lvl_Paused.activeSelf && !GC.Gameplay_Panel.activeSelf && Time.timeScale == 0);
        GC.ResumeBtn();
        Assert.True(!GC.Lvl_Paused.activeSelf && GC.Gameplay_Panel.activeSelf && Time.timeScale == 1);
        Game_Controller Old = GC;
        // Restart destroys the old controller, which then compares equal to null, and the reloaded
        // scene has a new one.
        Old.RestartBtn();
        Engine.Step(0);
        Assert.True(Old == null && GC != null);
        // The menu loads scene 0, which has no controller, and the time scale is back at 1.
        GC.MenuBtn();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(GC == null && Time.timeScale == 1);
    }

    [Fact]
    public void Player_moves_and_small_messages()
    {
        Play();
        Close_Hint();
        // ChangeFirstScene moves the player to Jail_1, and ChangeFinalScene moves them to
        // Start_Pos.
        GC.ChangeFirstScene();
        Assert.Equal(Pos("Jail_1"), GC.Player.transform.position);
        GC.ChangeFinalScene();
        Assert.Equal(Pos("Start_Pos"), GC.Player.transform.position);
        // Alerting the cruisers disables every cruiser's collider.
        GC.Alert_AllCrusiers();
        Assert.All(GC.P_Cruiser, c => Assert.False(c.GetComponent<Collider>().enabled));
        GC.Player.transform.position = Pos("Heli_detection");
        Engine.Step(0);
        Assert.False(GameObject.Find("Helicopter").GetComponent<Heli_Behaviour>().Alert_Heli); // no car to escape to
        GC.Show_Tip();
        GC.Cash_Picked();
        GC.Call_Animation();
        GC.Count_Health(40);
        GC.CloseT_Panel();
        // Cash_Msg hides after 1.5 s, Animations replaces Gameplay by 2 s, and the tip hides by
        // 7.5 s.
        Assert.True(GC.TipText.activeSelf && GC.Cash_Msg.activeSelf && !GC.TouchArea.activeSelf);
        Assert.Equal("40%", GC.GameUI_Texts[2].text);
        Level_Scene.Wait(1.5f);
        Assert.False(GC.Cash_Msg.activeSelf);
        Level_Scene.Wait(0.5f);
        Assert.True(GC.Animations.activeSelf && !GC.Gameplay.activeSelf);
        Level_Scene.Wait(5.5f);
        Assert.False(GC.TipText.activeSelf);
        GC.Show_Tip();
        Assert.False(GC.TipText.activeSelf); // once
    }

    [Fact]
    public void Helicopter_searches_and_goes_away_at_the_nearest_car()
    {
        Play();
        Close_Hint();
        GameObject Heli = GameObject.Find("Helicopter");
        Heli_Behaviour H = Heli.GetComponent<Heli_Behaviour>();
        LineRenderer Light = H.Heli_light.GetComponent<LineRenderer>();
        Sprite Icon = Heli.GetComponent<MapMarker>().markerSprite;
        Vector3 Was = Heli.transform.position;
        Level_Scene.Wait(0.3f);
        // Within 0.3 s the helicopter moves and its map icon changes, while the light's end stays
        // within 0.5 of EndPoint.
        Assert.NotEqual(Was, Heli.transform.position);
        Assert.NotEqual(Icon, Heli.GetComponent<MapMarker>().markerSprite);
        Assert.InRange(Vector3.Distance(H.EndPoint.transform.position, Light.GetPosition(1)), 0, 0.5f); // set before this frame's move

        GC.Player.transform.position = new Vector3(40, 0, 0);
        // Six seconds at (40, 0, 0) alert the helicopter: hoMove goes off, the light lands on the
        // player, the first cruiser's collider goes off while the second's stays on, and the alarm
        // plays with the detection collider off.
        Level_Scene.Wait(6);
        GameObject Det = GameObject.Find("Heli_detection");
        Assert.True(H.Alert_Heli && !Heli.GetComponent<hoMove>().enabled);
        Assert.Equal(GC.Player.transform.position, Light.GetPosition(1));
        Assert.True(!GC.P_Cruiser[0].GetComponent<Collider>().enabled && GC.P_Cruiser[1].GetComponent<Collider>().enabled);
        Assert.True(Det.GetComponent<AudioSource>().isPlaying && !Det.GetComponent<SphereCollider>().enabled);
        Was = Heli.transform.position;
        Level_Scene.Wait(1);
        Assert.NotEqual(Was, Heli.transform.position); // circling the player

        GC.Player.transform.position = new Vector3(50, 0, 5);
        // At (50, 0, 5) the alert ends within one step: the patrol resumes and the alarm stops.
        Engine.Step(0);
        Assert.True(!H.Alert_Heli && Heli.GetComponent<hoMove>().enabled && !Det.GetComponent<AudioSource>().isPlaying);
        GC.Player.transform.position = new Vector3(0, 0, -50);
        // The detection collider comes back on between 1.4 and 1.5 s after that.
        Level_Scene.Wait(1.4f);
        Assert.False(Det.GetComponent<SphereCollider>().enabled);
        Level_Scene.Wait(0.1f);
        Assert.True(Det.GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void Fade_out_on_start_fade_in_and_hide()
    {
        Play();
        Close_Hint();
        Animator A = GC.Fader.GetComponent<Animator>();
        // Starting the level triggers FadeOut on the fader.
        Assert.Equal("FadeOut", A.lastTrigger);
        GC.Fader.SendMessage("FadeIn");
        Assert.Equal("FadeIn", A.lastTrigger);
        GC.Fader.SendMessage("Hide");
        // Hide turns the fader off between 2.4 and 2.5 s later.
        Level_Scene.Wait(2.4f);
        Assert.True(GC.Fader.activeSelf);
        Level_Scene.Wait(0.1f);
        Assert.False(GC.Fader.activeSelf);
    }
}
