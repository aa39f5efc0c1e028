// The start: the host's part of Unity for this game and no more. It builds the scenes "start",
// "load" and "prefab" in code, with blank placeholders for the art and sound, loads "start" and
// runs frames from commands typed on standard input (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Must run before Engine.Load, which looks each name up in the builder table. The 800 by 480
    /// size is what Camera.ScreenPointToRay divides pixel positions by, so press, move and touch
    /// coordinates are read against it.
    /// </summary>
    public static void Register()
    {
        Engine.Register("start", () =>
        {
            Obj("start").AddComponent<start>();
            Obj("admob").AddComponent<admob>();
            var camera = Obj("Main Camera");
            // Camera.main finds a camera only on an active object tagged MainCamera.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
        });
        Engine.Register("load", () => Obj("load").AddComponent<load>());
        Engine.Register("prefab", Battle);
        Screen.SetResolution(800, 480, false);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are offsets from the parent; the other
    /// way round, the parent setter would keep the world position instead. Example: Obj("hide_all",
    /// ui_camera, 0, 0, 10) lands at world (0, 1000, 10).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static GameObject Button(string name, GameObject parent, float x, float y)
    {
        var button = Obj(name, parent, x, y);
        // A 2 by 1 by 1 box centred on the button, which Physics.Raycast can hit.
        button.AddComponent<Collider>().size = new Vector3(2, 1, 1);
        return button;
    }

    static TextMesh Text(string name, GameObject parent, float x, float y, float z, string text = "")
    {
        var mesh = Obj(name, parent, x, y, z).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    // An inactive explosion template: a parent with one animated child.
    static GameObject Bomb(string name, bool air)
    {
        // Left inactive so its tex_ani gets no messages; Engine.Clone copies the active flag, so a
        // clone starts inactive too until something activates it.
        var bomb = Obj(name);
        bomb.SetActive(false);
        var effect = Obj("effect", bomb);
        effect.AddComponent<Renderer>();
        var animation = effect.AddComponent<tex_ani>();
        // Points back at the template root; when the template is cloned, Engine.Clone rewrites
        // this reference to the clone's own root.
        animation.parent_org = bomb;
        animation.uvAnimationTileX = animation.uvAnimationTileY = 4;
        animation.framesPerSecond = 16;
        animation.size = 1;
        animation.air = air;
        return bomb;
    }

    /// <summary>
    /// Builds the prefab scene: explosion templates, the battle camera, the UI camera with its bars
    /// and buttons, the player's base, inactive unit templates and the enemy spawner. The local
    /// functions share the three bomb templates.
    /// </summary>
    static void Battle()
    {
        GameObject bomb_tank = Bomb("bomb_tank", false), bomb_air = Bomb("bomb_air", true), bomb_ground = Bomb("bomb_ground", false);

        weapon_con Weapon(GameObject g)
        {
            // Every weapon object, the base and the player's units included, gets the tag "enemy".
            g.tag = "enemy";
            var weapon = g.AddComponent<weapon_con>();
            weapon.body = Obj("body", g);
            (weapon.bomb_tank, weapon.bomb_air, weapon.bomb_ground) = (bomb_tank, bomb_air, bomb_ground);
            return weapon;
        }

        // Arguments are copied positionally into weapon_con fields of the same names, so each call
        // must list them in this order.
        GameObject Unit(string name, int type, int max_hp, float speed, float area, int fight_type, float shecheng,
            float fire_speed, int ground_damage, int air_damage, float rot_speed, float air_speed)
        {
            var unit = Obj(name);
            // Left inactive as a template, so its weapon_con gets no messages while it stays that
            // way.
            unit.SetActive(false);
            var w = Weapon(unit);
            (w.type, w.max_hp, w.speed, w.area, w.fight_type, w.shecheng) = (type, max_hp, speed, area, fight_type, shecheng);
            (w.fire_speed, w.ground_damage, w.air_damage, w.rot_speed, w.air_speed) = (fire_speed, ground_damage, air_damage, rot_speed, air_speed);
            unit.AddComponent<AudioSource>();
            w.fire_effect = Obj("fire_effect", unit);
            w.fire_effect.AddComponent<Renderer>();
            w.smork = Obj("smork", unit);
            w.smork.AddComponent<ParticleEmitter>();
            // Only type 3, the air unit built below, gets an inactive daodan child whose
            // daodan_con uses the air explosion.
            if (type == 3)
            {
                w.daodan = Obj("daodan", unit);
                w.daodan.SetActive(false);
                w.daodan_con = w.daodan.AddComponent<daodan_con>();
                w.daodan_con.air_bomb = bomb_air;
                w.daodan.AddComponent<AudioSource>();
            }
            return unit;
        }

        // LookAt runs after the camera is placed because it aims from the current position: from
        // (0, 12, -30) toward (0, 5, 0) it faces along (0, -7, 30), down and forward.
        var look = Obj("cam_look", null, 0, 5, 0);
        var main = Obj("Main Camera", null, 0, 12, -30);
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.transform.LookAt(look.transform.position);
        var cam = main.AddComponent<cam_con>();
        (cam.cam_look, cam.cam_range, cam.cam_dis, cam.cam_low, cam.rot_speed) = (look.transform, 30, 30, 3, 0.5f);

        // Placed at height 1000, away from the battle; its children at local z 10 sit in front of
        // it because a new object's rotation is the identity, facing +z.
        var ui_camera = Obj("ui camera", null, 0, 1000, 0);
        var ui = ui_camera.AddComponent<game_ui>();
        ui.camera_ui = ui_camera.AddComponent<Camera>();
        ui.hide_all = Obj("hide_all", ui_camera, 0, 0, 10);
        ui.reborn_bar = Obj("reborn_bar", ui.hide_all, 0, -4.5f);
        // The five unit buttons are 3 apart from x -6 to 6; each is 2 wide, leaving a gap of 1
        // between them.
        ui.car_button = Button("car_button", ui.reborn_bar, -6, 0);
        ui.tank_button = Button("tank_button", ui.reborn_bar, -3, 0);
        ui.plane_button = Button("plane_button", ui.reborn_bar, 0, 0);
        ui.air_button = Button("air_button", ui.reborn_bar, 3, 0);
        ui.ship_button = Button("ship_button", ui.reborn_bar, 6, 0);
        ui.pause_button = Button("pause_button", ui.hide_all, 8, 4.5f);
        ui.pause_bar = Obj("pause_bar", ui.hide_all);
        ui.resume_button = Button("resume_button", ui.pause_bar, 0, 1);
        ui.main_button = Button("main_button", ui.pause_bar, 0, -1);
        ui.shuijing_text = Text("shuijing_text", ui.hide_all, -8, 4.5f, 0);
        // Parented to the UI camera directly, not to hide_all, so deactivating hide_all does not
        // deactivate it.
        ui.final_bar = Obj("final_bar", ui_camera, 0, 0, 10);
        ui.score_text = Text("score_text", ui.final_bar, 0, 1, 0);
        ui.best_text = Text("best_text", ui.final_bar, 0, -1, 0);
        ui.help_bar = Text("help_bar", ui_camera, 0, 2, 10, "Tap a unit button below to send units").gameObject;
        (ui.car_price, ui.tank_price, ui.plane_price, ui.air_price, ui.ship_price) = (100, 150, 200, 300, 500);
        ui.reborn_pos = Obj("reborn_pos", null, 0, 0, -15).transform;

        var grounp_g = Obj("grounp_g");
        grounp_g.AddComponent<childcount>();
        ui.grounp_g = grounp_g.transform;
        // The base is a weapon_con on an active child of grounp_g, type 5 with 300 hit points and
        // fire_speed 1; it holds the UI, the look point and the camera, and the camera's cam_con
        // points back at it.
        var @base = Weapon(Obj("base", grounp_g));
        (@base.type, @base.max_hp, @base.fire_speed) = (5, 300, 1);
        (@base.game_ui, @base.cam_look, @base.cam) = (ui, look.transform, main.transform);
        cam.weapon_con = @base;

        // The enemy's car, tank and plane are made like the player's.
        GameObject Car(string name) => Unit(name, 0, 30, 4, 0, 0, 15, 1, 5, 0, 2, 0);
        // Traced through Unit: type 1, max_hp 80, speed 2.5, area 0, fight_type 2, shecheng 20,
        // fire_speed 2, ground_damage 12, air_damage 6, rot_speed 1.5, air_speed 0.
        GameObject Tank(string name) => Unit(name, 1, 80, 2.5f, 0, 2, 20, 2, 12, 6, 1.5f, 0);
        GameObject Plane(string name) => Unit(name, 2, 40, 8, 15, 2, 25, 1.5f, 8, 8, 2, 1);
        (ui.car, ui.tank, ui.plane) = (Car("car"), Tank("tank"), Plane("plane"));
        // Air and ship are made only for the player; the enemy spawner gets car, tank and plane.
        ui.air = Unit("air", 3, 60, 6, 20, 2, 30, 3, 15, 15, 1.5f, 1);
        ui.ship = Unit("ship", 4, 200, 3, 25, 2, 40, 2, 30, 30, 1, 0.5f);

        var born = Obj("enemy_born", null, 0, 0, 80);
        // Turned 180 degrees about y so it faces -z, toward the base at the origin.
        born.transform.rotation = Quaternion.Euler(0, 180, 0);
        var enemies = born.AddComponent<enemy_born>();
        enemies.@base = @base.gameObject;
        // Created after the rotation is set, so the local x offsets are mirrored: local -15 and 15
        // land at world x 15 and -15, both at z 80.
        enemies.born_pos = new[] { Obj("born_pos", born, -15).transform, Obj("born_pos", born, 15).transform };
        enemies.enemy_all = new[] { Car("enemy car"), Tank("enemy tank"), Plane("enemy plane") };
    }

    // The scene name, its time and time scale, then each active object indented under its parent.
    public static string Show()
    {
        // Invariant formatting keeps a dot as the decimal separator whatever the machine's
        // culture.
        var text = new StringBuilder(FormattableString.Invariant(
            $"scene {Engine.scene}  time {Time.timeSinceLevelLoad:0.00}  timeScale {Time.timeScale}\n"));
        // An inactive object returns before its children, so its whole subtree is left out.
        // Children are found by scanning Engine.objects, so they print in creation order, each
        // level two spaces deeper.
        void Line(GameObject g, string indent)
        {
            if (!g.activeInHierarchy) return;
            Vector3 p = g.transform.position;
            var mesh = g.GetComponent("TextMesh") as TextMesh;
            text.Append(FormattableString.Invariant($"{indent}{g.name} ({p.x:0.0}, {p.y:0.0}, {p.z:0.0})"));
            // A TextMesh shows its quoted text; otherwise a camera shows its field of view; an
            // object with neither gets nothing more.
            text.Append(mesh ? $"  \"{mesh.text}\"" : g.camera ? FormattableString.Invariant($"  fieldOfView {g.camera.fieldOfView:0.0}") : "");
            text.Append('\n');
            foreach (var child in Engine.objects.Where(o => o.transform.parent == g.transform).ToArray()) Line(child, indent + "  ");
        }
        // Only objects without a parent start a tree; every other object is reached through Line.
        foreach (var g in Engine.objects.Where(o => o.transform.parent == null).ToArray()) Line(g, "");
        return text.ToString();
    }
}

public static class Program
{
    /// <summary>
    /// Reads commands until standard input ends; mouse and touch changes only take effect when a
    /// wait runs frames.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("start");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped, so a blank or all-space line gives an empty array, a
            // null first word and no action.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Parses with the invariant culture; a missing argument throws
            // IndexOutOfRangeException and a bad number FormatException, and neither is caught
            // here.
            float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
            switch (word.FirstOrDefault())
            {
                case null: break;
                // Input.EndFrame copies the held state at the end of each frame, so
                // GetMouseButtonDown is true only in the first frame after a press.
                case "press": Engine.SetMouse(Number(1), Number(2), true); break;
                // Keeps whatever button state the last command left.
                case "move": Engine.SetMouse(Number(1), Number(2), Input.GetMouseButton(0)); break;
                // Lifts the button at the last mouse position.
                case "release": Engine.SetMouse(Input.mousePosition.x, Input.mousePosition.y, false); break;
                case "touch":
                    // Takes (count - 1) / 2 pairs, so a trailing odd number is ignored: "touch 10
                    // 20 30" gives one finger at (10, 20).
                    Engine.SetTouches(Enumerable.Range(0, (word.Length - 1) / 2).Select(i => new Vector2(Number(1 + 2 * i), Number(2 + 2 * i))).ToArray());
                    break;
                // With no fingers left, each finger of the previous frame reports Ended once, in
                // the next frame.
                case "lift": Engine.SetTouches(); break;
                case "wait":
                    // Runs Math.Round(S * 30) frames of 1/30 second each: wait 0.5 gives 15
                    // frames, while wait 0.01 rounds to 0 and runs none.
                    for (int i = (int)Math.Round(Number(1) * 30); i > 0; i--) Engine.Frame(1 / 30.0);
                    break;
                case "show": Console.Write(Scenes.Show()); break;
                default: Console.WriteLine("commands: press X Y, move X Y, release, touch X Y [X2 Y2], lift, wait S, show"); break;
            }
        }
    }
}
