using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The game keeps its singletons in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the game as the start program does: its scene builders, its typed commands.
public static class Play
{
    // A new run from the start: nothing saved (unless kept), every object gone, "Entrance" loaded; then, if named,
    // the scene that the game's own SceneChanger loads.
    public static void Start(string scene = null, bool keepSave = false)
    {
        Clear(keepSave);
        SceneManager.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene("Entrance");
        Program.Wait(2 * Program.Frame);
        if (scene != null)
        {
            DataStore.instance.selectedScene = scene;
            SceneChanger.instance.LoadScene(scene);
            Program.Wait(2 * Program.Frame);
        }
    }

    // An empty world, for the rules tried on a few objects.
    public static void Clear(bool keepSave = false)
    {
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            Object.Destroy(t.gameObject);
        EngineLoop.Step(Program.Frame);
        Time.timeScale = 1;
        if (!keepSave)
            PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
    }

    public static void Run(params string[] command) => Program.Run(command);

    public static void Wait(float seconds) => Program.Wait(seconds);

    // What the game writes while the action runs.
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        var written = new StringWriter();
        Console.SetOut(written);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return written.ToString();
    }

    public static T Find<T>() where T : Object => Object.FindObjectsOfType<T>().FirstOrDefault();

    public static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    public static string Scene => SceneManager.GetActiveScene().name;

    public static int Data(string name) => DataCarrier.instance.currencyD.Concat(DataCarrier.instance.progressD)
        .Concat(DataCarrier.instance.upgradesD).Concat(DataCarrier.instance.highsD).First(p => p.Key == name).Value.data;

    // A plain unit for the rule tests, with a body so that Damage can push it.
    public static BasicUnit Unit(Affinity affinity, float hp = 10)
    {
        var go = new GameObject("Unit");
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<BoxCollider2D>();
        var unit = go.AddComponent<BasicUnit>();
        unit.affinity = affinity;
        unit.hp = unit.maxHp = hp;
        return unit;
    }
}
