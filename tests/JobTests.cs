/*
 * Plays each job of the game end to end through the static Play helper, which resets the world,
 * loads the title scene and advances the engine in frames of 1/30 s, so each test starts from a
 * fresh title or battle. Tests steer only through Engine's mouse and touch state, then read scene
 * names, GameObjects, components and the static game_ui counters. Play.Until takes level times, so
 * checks just before and after a boundary, such as 0.95 and 1.05 s, pin an event to one moment
 * whatever the frame count.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One test for each job of the game, through the scenes that example/ builds.
public class JobTests
{
    [Fact]
    public void A_press_on_the_title_opens_the_battle_two_frames_later()
    {
        // Title has already run one frame, so this press is seen on the second frame of the title
        // scene.
        Play.Title();
        Engine.SetMouse(400, 240, true);
        Play.Frames(1);
        // The first frame after the press lands in the load scene with prefab named as the level
        // to load; the battle scene itself only appears on the next frame.
        Assert.Equal(("load", "prefab"), (Engine.scene, load.levelname));
        Play.Frames(1);
        Assert.Equal("prefab", Engine.scene);
        // Finding grounp_g, the parent that sent units are placed under, shows the battle scene
        // was built.
        Assert.NotNull(Play.Find("grounp_g"));
    }

    [Fact]
    public void Crystals_come_after_1_s_and_every_10_s()
    {
        Play.Battle();
        // The first tick comes at 1 s and each later one 10 s after it, adding 177 per tick: 0 at
        // 0.95 s, 177 at 1.05 s, still 177 at 10.95 s and 354 at 11.05 s.
        Play.Until(0.95f);
        Assert.Equal("0/600", Play.Ui.shuijing_text.text);
        Play.Until(1.05f);
        Assert.Equal("177/600", Play.Ui.shuijing_text.text);
        Play.Until(10.95f);
        Assert.Equal("177/600", Play.Ui.shuijing_text.text);
        Play.Until(11.05f);
        Assert.Equal("354/600", Play.Ui.shuijing_text.text);
    }

    [Fact]
    public void A_unit_button_spends_its_price_and_sends_the_unit_ahead_of_reborn_pos()
    {
        Play.Battle();
        // At 11.1 s two ticks have given 354 crystals, and every button but the ship's is expected
        // on.
        Play.Until(11.1f);
        game_ui ui = Play.Ui;
        Assert.Equal((true, true, true, true, false), (ui.car_button.activeSelf, ui.tank_button.activeSelf,
            ui.plane_button.activeSelf, ui.air_button.activeSelf, ui.ship_button.activeSelf));
        // Holding the press for a single frame is enough to buy: 354 - 254 shows the car costs
        // 100, and its button is expected off straight away.
        Engine.SetMouse(151, 53, true);
        Play.Frames(1);
        Assert.Equal(254, game_ui.shuijing);
        Assert.False(ui.car_button.activeSelf);
        Engine.SetMouse(151, 53, false);
        // After the release and six more frames the car has been sent and its button is on again.
        Play.Frames(6);
        GameObject car = Play.Find("car(Clone)");
        Assert.Equal(ui.grounp_g, car.transform.parent);
        Assert.True(car.activeInHierarchy);
        // These ranges bound the spread in which a sent unit may appear: z from about -5 to 4 and
        // x within about 35 either way.
        Assert.InRange(car.transform.position.z, -5.01f, 4.01f);
        Assert.InRange(car.transform.position.x, -35.3f, 35.3f);
        Assert.True(ui.car_button.activeSelf);

        // The tank costs 254 - 104 = 150; with 104 left the car button stays on while the tank and
        // plane buttons are expected off.
        Play.Tap(275, 53);
        Assert.Equal(104, game_ui.shuijing);
        Play.Frames(10);
        Assert.Equal(ui.grounp_g, Play.Find("tank(Clone)").transform.parent);
        Assert.Equal((true, false, false), (ui.car_button.activeSelf, ui.tank_button.activeSelf, ui.plane_button.activeSelf));
    }

    [Fact]
    public void Pause_stops_time_resume_restarts_it_and_main_menu_goes_to_the_title()
    {
        Play.Battle();
        // Pausing at 0.5 s, before the first tick, lets the check after 60 frames show that
        // neither the level time nor shuijing moved while timeScale was 0.
        Play.Until(0.5f);
        Play.Tap(733, 427);
        game_ui ui = Play.Ui;
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.pause_bar.activeInHierarchy);
        Assert.False(ui.reborn_bar.activeSelf);
        float paused = Time.timeSinceLevelLoad;
        Play.Frames(60);
        Assert.Equal((paused, 0), (Time.timeSinceLevelLoad, game_ui.shuijing));

        // Resume sets timeScale back to 1, so the tick due at 1 s still comes and gives 177.
        Play.Tap(400, 282);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.pause_bar.activeSelf);
        Play.Until(1.1f);
        Assert.Equal(177, game_ui.shuijing);

        Play.Tap(733, 427);
        // Pausing again and choosing the main menu loads start with timeScale already back at 1,
        // so the title is not left frozen.
        Play.Tap(400, 198);
        Assert.Equal(("start", 1f), (Engine.scene, Time.timeScale));
    }

    [Fact]
    public void Enemies_come_from_5_s_every_10_s_one_for_each_started_30_s()
    {
        Play.Battle();
        Transform born = Play.Find("enemy_born").transform;
        // Counting only clones parented to enemy_born keeps anything else under it out of the
        // count.
        int Enemies() => Engine.objects.Count(g => g.transform.parent == born && g.name.EndsWith("(Clone)"));
        Play.Until(4.9f);
        Assert.Equal(0, Enemies());
        // Waves come at 5 s and every 10 s after, one enemy for each started 30 s: one each at 5,
        // 15 and 25 s gives 3 by 25.1 s, and the wave at 35 s, in the second span, adds 2 to make
        // 5.
        Play.Until(5.1f);
        Assert.Equal(1, Enemies());
        Vector3 first = Engine.objects.First(g => g.transform.parent == born && g.name.EndsWith("(Clone)")).transform.position;
        Assert.InRange(first.x, -40.3f, 40.3f);
        // The first enemy appears near z 80, spread over about 40 units either way in x.
        Assert.InRange(first.z, 79, 81);
        Play.Until(25.1f);
        Assert.Equal(3, Enemies());
        Play.Until(35.1f);
        Assert.Equal(5, Enemies());
    }

    [Fact]
    public void An_enemy_closes_in_on_the_base_and_hits_it_for_its_damage()
    {
        Play.Battle();
        Play.Until(5.1f);
        GameObject enemy = Engine.objects.First(g => g.name.StartsWith("enemy ") && g.name.EndsWith("(Clone)"));
        // Moving the enemy to z 25 near the base keeps the wait short; the loop below stops at the
        // first loss of hp or at 15 s.
        enemy.transform.position = new Vector3(0, enemy.transform.position.y, 25);
        var attacker = (weapon_con)enemy.GetComponent("weapon_con");
        var @base = Play.Get<weapon_con>("base");
        while (@base.hp == 300 && Time.timeSinceLevelLoad < 15) Play.Frames(1);
        Assert.Equal(@base.gameObject, attacker.cur_enemy);
        // The base's loss must lie between ground_damage and 1.5 times it, and the enemy must
        // stand within shecheng of the base but no closer than 2 units.
        Assert.InRange(300 - @base.hp, attacker.ground_damage, attacker.ground_damage * 1.5f);
        Assert.InRange(Vector3.Distance(enemy.transform.position, @base.transform.position), 2, attacker.shecheng);
    }

    [Fact]
    public void Each_kind_dies_in_its_way_and_rewards_the_kill()
    {
        Play.Battle();
        game_ui ui = Play.Ui;
        var units = new[]
        {
            Play.Spawn(ui.car, "grounp_g", -40, 0, 0), Play.Spawn(ui.tank, "grounp_g", -20, 0, 0),
            Play.Spawn(ui.plane, "grounp_g", 0, 15, 0), Play.Spawn(ui.air, "grounp_g", 20, 20, 0),
            Play.Spawn(ui.ship, "grounp_g", 40, 25, 0),
        };
        foreach (var unit in units) unit.StartCoroutine(unit.got_damage(1000, 0));
        // Only plane and air are tagged dead in the frame of the hit; car, tank and ship still
        // carry the enemy tag.
        Assert.Equal(new[] { "enemy", "enemy", "dead", "dead", "enemy" }, units.Select(u => u.gameObject.tag));
        Play.Frames(32);
        // A destroyed GameObject casts to false: after 32 frames car and tank are gone while
        // plane, air and ship remain.
        Assert.Equal(new[] { false, false, true, true, true }, units.Select(u => (bool)u.gameObject));
        Assert.Equal("dead", units[4].gameObject.tag);
        // By then the ship is tagged dead, has dropped from 25 to between 15 and 24 and is tilted
        // on z.
        Assert.InRange(units[4].transform.position.y, 15, 24);
        Assert.NotEqual(0, units[4].transform.localEulerAngles.z);
        while (units.Any(u => u.gameObject) && Time.timeSinceLevelLoad < 20) Play.Frames(1);
        Assert.DoesNotContain(units, u => u.gameObject);
        // Once all five are gone the kill rewards add up to 1+3+3+6+16 = 29 points.
        Assert.Equal(1 + 3 + 3 + 6 + 16, game_ui.score);
        // Crystal rewards add 1+3+4+5+13 = 26; taking the rest modulo 177 removes whatever timed
        // ticks came in meanwhile.
        Assert.Equal(0, (game_ui.shuijing - (1 + 3 + 4 + 5 + 13)) % 177);
    }

    [Fact]
    public void When_the_base_falls_the_final_bar_shows_the_score_and_best_then_the_title()
    {
        Play.Battle();
        // Best is set to 1000 before the loss so the final bar can show an older best that the
        // score then replaces.
        PlayerPrefs.SetInt("best", 1000);
        var @base = Play.Get<weapon_con>("base");
        Play.Until(10);
        // The 300 damage equals the base's starting hp seen in the enemy test.
        @base.StartCoroutine(@base.got_damage(300, 0));
        Play.Until(11.05f);
        Assert.Equal("dead", @base.gameObject.tag);
        Play.Until(13.1f);
        game_ui ui = Play.Ui;
        // About three seconds after the hit hide_all is off and the final bar is on, showing the
        // score beside the old best of 1000, while best is already saved as the new score.
        Assert.Equal((false, true), (ui.hide_all.activeSelf, ui.final_bar.activeSelf));
        Assert.InRange(game_ui.score, 1200, 1310);
        Assert.Equal((game_ui.score.ToString(), "1000"), (ui.score_text.text, ui.best_text.text));
        Assert.Equal(game_ui.score, PlayerPrefs.GetInt("best"));
        // The return waits longer for a higher score: at score/100 + 4.9 s the battle scene is
        // still loaded, and ten frames later it is start.
        Play.Until(game_ui.score / 100f + 4.9f);
        Assert.Equal("prefab", Engine.scene);
        Play.Frames(10);
        Assert.Equal("start", Engine.scene);
    }

    [Fact]
    public void An_air_unit_fires_a_missile_sideways_that_bursts_after_its_time()
    {
        Play.Battle();
        // The crystals are set by hand, so the tap below can buy an air unit straight away.
        game_ui.shuijing = 300;
        Play.Frames(10);
        Play.Tap(525, 53);
        weapon_con air = Play.Get<weapon_con>("air(Clone)");
        // An enemy from the first template is placed at z 10 as a target for the air unit.
        Play.Spawn(Play.Get<enemy_born>("enemy_born").enemy_all[0], "enemy_born", 0, 0, 10);
        while (!Play.Find("daodan(Clone)") && Time.timeSinceLevelLoad < 10) Play.Frames(1);
        GameObject missile = Play.Find("daodan(Clone)");
        var con = (daodan_con)missile.GetComponent("daodan_con");
        Assert.InRange(air.transform.position.y, 13.5f, 26.5f);
        // The missile leaves along the air unit's right vector rather than its forward.
        Assert.True(missile.transform.forward == air.transform.right);
        Assert.Equal(air.cur_enemy, con.target);
        float fired = Time.timeSinceLevelLoad;
        Play.Frames(1);
        // Speed is read one frame after firing, when it lies between 7 and 15.
        Assert.InRange(con.speed, 7, 15);
        while (missile && Time.timeSinceLevelLoad < 20) Play.Frames(1);
        // The missile lasts 0.7 s plus (15 - speed)/8, within a tenth of a second: at speed 11
        // that is 1.2 to 1.3 s, after which bomb_air appears.
        Assert.InRange(Time.timeSinceLevelLoad - fired, 0.7f + (15 - con.speed) / 8, 0.8f + (15 - con.speed) / 8);
        Assert.NotNull(Play.Find("bomb_air(Clone)"));
    }

    [Fact]
    public void An_explosion_grows_faces_the_camera_steps_its_tiles_and_removes_itself()
    {
        Play.Battle();
        // The copy of bomb_tank is made at height 3 so the test can see it put on the ground.
        var bomb = (GameObject)UnityEngine.Object.Instantiate(Play.Find("bomb_tank"), new Vector3(5, 3, 5), Quaternion.identity);
        bomb.SetActive(true);
        GameObject effect = Play.Find("effect");
        Assert.Equal(bomb.transform, effect.transform.parent);
        Assert.Equal(0, bomb.transform.position.y);
        Assert.InRange(bomb.transform.localScale.x, 2, 2.5f);
        // The effect child faces the camera: its forward is the reverse of the camera's.
        Assert.True(effect.transform.forward == -Camera.main.transform.forward);
        Material material = effect.renderer.material;
        Play.Frames(10);
        // After 10 frames the tile offset is (0.25, 0.5) with a quarter-width tile.
        Assert.Equal((0.25f, 0.5f, 0.25f), (material.mainTextureOffset.x, material.mainTextureOffset.y, material.mainTextureScale.x));
        Play.Frames(19);
        // After 29 frames the offset has stepped to (0.75, 0), the bomb still exists, and two
        // frames later it is removed.
        Assert.Equal((0.75f, 0f), (material.mainTextureOffset.x, material.mainTextureOffset.y));
        Assert.True(bomb);
        Play.Frames(2);
        Assert.False(bomb);
    }

    [Fact]
    public void Dragging_orbits_the_camera_pinching_zooms_and_two_fingers_pan()
    {
        Play.Battle();
        Transform cam = Play.Find("Main Camera").transform, look = Play.Find("cam_look").transform;
        Play.Frames(30);
        // The camera's bearing around cam_look in the xz plane, in radians.
        float Angle() => MathF.Atan2(cam.position.x - look.position.x, cam.position.z - look.position.z);
        float before = Angle();
        Engine.SetMouse(400, 240, true);
        Play.Frames(3);
        Engine.SetMouse(500, 240, true);
        Play.Frames(30);
        Engine.SetMouse(500, 240, false);
        Play.Frames(1);
        // A 100 px drag over 30 frames must turn the bearing by more than 0.3 rad while the
        // distance stays between 25 and 35.
        Assert.True(Math.Abs(Angle() - before) > 0.3f);
        Assert.InRange(Vector3.Distance(cam.position, look.position), 25, 35);

        Engine.SetTouches(new Vector2(350, 240), new Vector2(450, 240));
        Play.Frames(3);
        // Spreading the fingers from 100 to 400 px apart zooms in, bringing fieldOfView within 20
        // to 55.
        Engine.SetTouches(new Vector2(200, 240), new Vector2(600, 240));
        Play.Frames(15);
        Assert.InRange(cam.camera.fieldOfView, 20, 55);

        Vector3 lookBefore = look.position;
        // Moving both fingers 100 px together, with the same spacing, must pan cam_look by more
        // than half a unit on the ground plane.
        Engine.SetTouches(new Vector2(200, 340), new Vector2(600, 340));
        Play.Frames(15);
        Engine.SetTouches();
        Play.Frames(1);
        Assert.True(new Vector2(look.position.x - lookBefore.x, look.position.z - lookBefore.z).magnitude > 0.5f);
    }

    [Fact]
    public void The_title_asks_for_a_bottom_banner_2_s_after_init_and_refresh()
    {
        // Clearing the banner and saving the refresh count lets the checks see only what this
        // title load asks for.
        AdMobAndroid.banner = null;
        int refreshes = AdMobAndroid.refreshes;
        Play.Title();
        Assert.Equal(("YOUR_ADMOB_PUBLISHER_ID", refreshes + 1), (AdMobAndroid.publisherId, AdMobAndroid.refreshes));
        // Counting Title's own frame, 56 frames (about 1.87 s) show no banner yet and 62 frames
        // (about 2.07 s) do, which pins the request near 2 s.
        Play.Frames(55);
        Assert.Null(AdMobAndroid.banner);
        Play.Frames(6);
        Assert.Equal((AdMobAndroidAd.tablet_728x90, AdMobAdPlacement.BottomCenter), (AdMobAndroid.banner, AdMobAndroid.placement));
    }

    [Fact]
    public void Childcount_holds_the_children_at_start()
    {
        Play.Battle();
        var count = Play.Get<childcount>("grounp_g");
        Play.Spawn(Play.Ui.car, "grounp_g", 0, 0, 0);
        // child_int holds the count from when childcount started, one, while the transform now has
        // two children.
        Assert.Equal((1, 2), (count.child_int, count.transform.childCount));
    }
}
