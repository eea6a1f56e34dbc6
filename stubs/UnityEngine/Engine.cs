// Stand-in for the Unity engine, not its code: the frame loop that the host drives, on a simulated
// clock, with coroutines and deferred scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> roots = new List<GameObject>();
    // Builds the scene of a build index; set by the host.
    public static Action<int> buildScene;
    public static double time;
    public static bool quit;
    internal static int activeScene, pendingScene = -1;
    static readonly List<Routine> routines = new List<Routine>();

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public double resumeAt;
        public bool stopped;
    }

    public static bool busy => routines.Count > 0 || pendingScene >= 0;

    public static IEnumerable<GameObject> Objects()
    {
        return roots.ToList().SelectMany(Tree);
    }

    static IEnumerable<GameObject> Tree(GameObject g)
    {
        return g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(g);
    }

    // A load asked for in the last frame takes place before this one: the last call wins.
    public static void Frame(float deltaTime)
    {
        time += deltaTime;
        if (pendingScene >= 0)
        {
            activeScene = pendingScene;
            pendingScene = -1;
            roots.Clear();
            routines.Clear();
            buildScene(activeScene);
        }
        foreach (var behaviour in Behaviours().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        foreach (var behaviour in Behaviours()) Call(behaviour, "Update");
        foreach (var routine in routines.Where(r => r.resumeAt <= time).ToList())
        {
            if (!routine.stopped) Step(routine);
        }
        foreach (var behaviour in Behaviours()) Call(behaviour, "LateUpdate");
    }

    // The components of type T on objects active in the hierarchy, in scene order.
    internal static IEnumerable<T> Active<T>()
    {
        return Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>();
    }

    static List<MonoBehaviour> Behaviours()
    {
        return Active<MonoBehaviour>().ToList();
    }

    static void Call(MonoBehaviour behaviour, string method)
    {
        behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?.Invoke(behaviour, null);
    }

    internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
    {
        var routine = new Routine { owner = owner, steps = steps };
        routines.Add(routine);
        Step(routine);
    }

    // Runs the routine up to its next yield; a routine stopped meanwhile is never resumed.
    static void Step(Routine routine)
    {
        if (routine.steps.MoveNext() && !routine.stopped)
        {
            routine.resumeAt = time + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : 0);
        }
        else
        {
            routines.Remove(routine);
        }
    }

    internal static void StopRoutines(MonoBehaviour owner)
    {
        foreach (var routine in routines.Where(r => r.owner == owner)) routine.stopped = true;
        routines.RemoveAll(r => r.owner == owner);
    }
}
