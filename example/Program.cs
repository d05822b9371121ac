using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It loads the house, then reads one command a line from
/// standard input, standing in for the keyboard and mouse, the player's walking and the ritual.
/// </summary>
public static class Game
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Reset("House");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string error = Command(line);
            if (error != null) Console.WriteLine("? " + error);
        }
    }

    static float Number(string[] words, int index)
    {
        float value;
        if (words.Length <= index || !float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            throw new FormatException("expected a number after " + words[0]);
        return value;
    }

    static KeyCode Key(string[] words)
    {
        KeyCode key;
        if (words.Length < 2 || !Enum.TryParse(words[1], out key) || !Enum.IsDefined(typeof(KeyCode), key))
            throw new FormatException("unknown key; keys: " + string.Join(" ", Enum.GetNames(typeof(KeyCode))));
        return key;
    }

    /// <summary>Carries out one typed command; returns an error line, or null.</summary>
    public static string Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        try
        {
            switch (words[0])
            {
                case "wait": Engine.Run(Number(words, 1)); break;
                case "hold": Input.SetKey(Key(words), true); break;
                case "release": Input.SetKey(Key(words), false); break;
                case "press":
                    KeyCode key = Key(words);
                    Input.SetKey(key, true);
                    Engine.Step();
                    Input.SetKey(key, false);
                    break;
                case "mouse":
                    Input.SetAxis("Mouse X", Number(words, 1));
                    Input.SetAxis("Mouse Y", Number(words, 2));
                    Engine.Step();
                    break;
                case "goto":
                    if (Application.loadedLevelName != "House") return "goto works in the house";
                    Scenes.player.transform.position = new Vector3(Number(words, 1), Number(words, 2), Number(words, 3));
                    break;
                case "ritual":
                    foreach (MonoBehaviour b in Engine.Live<MonoBehaviour>())
                    {
                        FieldInfo flag = b.GetType().GetField("RitualComplete");
                        if (flag != null) flag.SetValue(b, true);
                    }
                    break;
                case "load":
                    if (words.Length < 2 || !Engine.scenes.ContainsKey(words[1]))
                        return "unknown scene; scenes: " + string.Join(" ", Engine.scenes.Keys);
                    Application.LoadLevel(words[1]);
                    Engine.Step();
                    break;
                case "status": Status(); break;
                default: return "unknown command: " + words[0] + " (wait, hold, release, press, mouse, goto, ritual, load, status)";
            }
        }
        catch (FormatException e)
        {
            return e.Message;
        }
        return null;
    }

    static void Status()
    {
        Console.WriteLine("scene " + Application.loadedLevelName);
        if (Application.loadedLevelName != "House") return;
        Console.WriteLine("player at " + Scenes.player.transform.position + ", facing " + Camera.main.transform.forward);
        foreach (GameObject light in Scenes.lights)
            Console.WriteLine(light.name + (light.light.enabled ? " on" : " off"));
        Console.WriteLine("MidnightMan at " + Scenes.figure.transform.position + ", state " + Scenes.figure.GetComponent<MidnightManAI>().state
            + (Scenes.figure.active ? ", active" : ", inactive"));
        string effects = "";
        foreach (ImageEffectBase effect in Engine.Live<ImageEffectBase>())
            if (effect.enabled) effects += " " + effect.GetType().Name;
        Console.WriteLine("image effects on:" + effects);
    }
}
