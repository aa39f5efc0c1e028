using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes that example/ registers, as a player at 30 frames a second.
static class Play
{
    public static void Title()
    {
        PlayerPrefs.path = Path.GetTempFileName();
        Time.timeScale = 1;
        Engine.SetMouse(0, 0, false);
        Engine.SetTouches();
        Scenes.Register();
        Engine.Load("start");
        Frames(1);
    }

    public static void Battle()
    {
        Title();
        Tap(400, 240);
    }

    public static void Frames(int count)
    {
        for (; count > 0; count--) Engine.Frame(1 / 30.0);
    }

    // Runs frames until the level's time is reached; a level that keeps reloading fails the test.
    public static void Until(float levelTime)
    {
        for (int frames = 0; Time.timeSinceLevelLoad < levelTime; frames++)
        {
            Assert.True(frames < 3600, "the level's time did not reach " + levelTime);
            Engine.Frame(1 / 30.0);
        }
    }

    public static void Tap(float x, float y)
    {
        Engine.SetMouse(x, y, true);
        Frames(3);
        Engine.SetMouse(x, y, false);
        Frames(3);
    }

    public static GameObject Find(string name) => Engine.objects.LastOrDefault(g => g.name == name);

    public static T Get<T>(string name) where T : Component => (T)Find(name).GetComponent(typeof(T).Name);

    public static game_ui Ui => Get<game_ui>("ui camera");

    // Sends a unit the way game_ui and enemy_born do, then lets its Start run.
    public static weapon_con Spawn(GameObject template, string parent, float x, float y, float z)
    {
        var unit = (GameObject)Object.Instantiate(template, new Vector3(x, y, z), Quaternion.identity);
        unit.transform.parent = Find(parent).transform;
        unit.SetActive(true);
        Frames(1);
        unit.transform.position = new Vector3(x, y, z);
        return (weapon_con)unit.GetComponent("weapon_con");
    }
}
