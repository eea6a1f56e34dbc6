// Stand-in for the Unity engine, not its code: values, assets, audio, saved ints and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public record struct Vector3(float x, float y, float z);

public struct Quaternion
{
    public static Quaternion identity => default;
}

public record struct Color(float r, float g, float b, float a)
{
    public static Color white => new Color(1, 1, 1, 1);
    public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
}

public record WaitForSeconds(float seconds);

public class ScriptableObject : Object { }

public class Sprite : Object { }

public class AudioClip : Object
{
    public float length;
}

public class Animator : Component { }

public class AudioSource : Component
{
    public AudioClip clip;
    double endsAt;

    public bool isPlaying => Engine.time < endsAt;

    // Starts the clip from its start and names it.
    public void Play()
    {
        endsAt = Engine.time + clip.length;
        Console.WriteLine("plays " + clip.name);
    }
}

// Kept in a plain text file in the working directory, read at first use, written on each SetInt.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(file)
        ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue)
    {
        return Values.TryGetValue(key, out var value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        Values[key] = value;
        File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
    }
}

public static class Application
{
    public static void Quit()
    {
        Engine.quit = true;
    }
}

public static class Random { }

public class CreateAssetMenuAttribute : Attribute
{
    public string fileName;
}

public class TextAreaAttribute : Attribute
{
    public TextAreaAttribute(int minLines, int maxLines) { }
}
