// Stand-in for the Unity engine, not its code: objects, components and the scene that holds them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    public string name { get; set; }

    // Clones the object, its components (fields copied) and its children as a new root.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject(original.name);
        copy.SetActive(original.activeSelf);
        copy.transform.position = position;
        copy.transform.localScale = original.transform.localScale;
        foreach (var component in original.components)
        {
            // MemberwiseClone makes a shallow copy: reference fields of the clone still point at
            // the original's objects.
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        foreach (var child in original.transform.children)
        {
            // The rotation is passed along but never applied here, unlike Unity, which sets the
            // copy's rotation.
            Instantiate(child.gameObject, child.position, rotation).transform.SetParent(copy.transform);
        }
        return copy;
    }

    /// <summary>
    /// Only a GameObject is handled, and at once; Unity also destroys components and delays
    /// destruction until the end of the frame.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj is GameObject gameObject)
        {
            gameObject.transform.SetParent(null);
            Engine.roots.Remove(gameObject);
            gameObject.destroyed = true;
        }
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        return Engine.Active<T>().FirstOrDefault();
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>()
    {
        return gameObject.GetComponent<T>();
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine)
    {
        Engine.StartRoutine(this, routine);
    }

    public void StopAllCoroutines()
    {
        Engine.StopRoutines(this);
    }
}

public class GameObject : Object
{
    public readonly Transform transform;
    internal readonly List<Component> components = new List<Component>();
    internal bool destroyed;
    public bool activeSelf { get; private set; } = true;

    // A new object goes into the current scene as a root.
    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.roots.Add(this);
    }

    public bool activeInHierarchy =>
        activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public T GetComponent<T>()
    {
        return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localScale = new Vector3(1, 1, 1);
    internal readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public int childCount => children.Count;

    public Transform GetChild(int index)
    {
        return children[index];
    }

    public void SetParent(Transform newParent)
    {
        if (parent == null) Engine.roots.Remove(gameObject);
        else parent.children.Remove(this);
        parent = newParent;
        if (parent == null) Engine.roots.Add(gameObject);
        else parent.children.Add(this);
    }
}
