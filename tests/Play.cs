using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the example quietly, with a fixed seed, and reads what was written.</summary>
static class Play
{
    public static void Scene(string name, int seed = 1)
    {
        Engine.output = null;
        Random.seed = seed;
        Scenes.Register();
        Engine.Reset(name);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Game.Command(command));
    }

    public static bool Wrote(string text) { return Engine.written.Exists(line => line.Contains(text)); }

    public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
