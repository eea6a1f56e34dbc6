// The host's part, in place of the Unity editor and player: builds scene 0 and scene 1 in code, loads
// the case file and turns typed commands into the player's clicks, then prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Filled by System.Text.Json from the case file; because Load sets IncludeFields, these public
/// fields are read, and they are matched to JSON keys by name.
/// </summary>
public class Cases
{
    public Convertions[] cs;
    public Texts police, mafia, mafiaD, mafiaY;
    public Texts[] policeReplies, mafiaReplies;
    public Sprite[] msprites;
}

public static class Program
{
    /// <summary>
    /// Game reads this on every build of scene 1, so a change made after Load and before Run
    /// reaches the next game scene.
    /// </summary>
    public static Cases cases;
    // What a click, hover or leave on an object calls.
    static readonly Dictionary<(string, GameObject), Action> on = new Dictionary<(string, GameObject), Action>();

    public static void Main(string[] args)
    {
        // The case file path is the first argument; without it, args[0] throws before anything
        // runs.
        Load(args[0]);
        Run(Console.In);
    }

    public static void Load(string path)
    {
        cases = JsonSerializer.Deserialize<Cases>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true });
    }

    public static void Run(TextReader input)
    {
        // Fixes number formatting, so "wait 6" parses and a scale prints as "0.75" whatever the
        // machine's locale is.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Engine.Frame calls this once a pending load comes due. Handlers are keyed on one scene's
        // objects, so they are dropped with that scene. Index 0 builds the menu and any other
        // index builds the game.
        Engine.buildScene = index =>
        {
            on.Clear();
            if (index == 0) Menu();
            else Game();
        };
        // Clears a Quit left over from an earlier Run in the same process, which would otherwise
        // end this loop at once.
        Engine.quit = false;
        // LoadScene only marks the load as pending; the frames run by Play(0) build the menu and
        // run it until nothing is waiting.
        SceneManager.LoadScene(0);
        Play(0);
        // Reading stops at the end of the input or once Application.Quit has set Engine.quit.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
        {
            // Splits at the first space only, so the object name may itself contain spaces; "click
            // Reply1" gives the verb "click" and the name "Reply1". A line with no space yields no
            // name, so nothing matches it.
            var words = line.Split(' ', 2);
            if (words[0] == "wait")
            {
                Play(float.Parse(words[1]));
                continue;
            }
            // Takes the first match in depth-first scene order. Inactive objects and objects with
            // no handler for this verb cannot be hit, and they get the "nothing to" line.
            var target = Engine.Objects().FirstOrDefault(g =>
                g.activeInHierarchy && g.name == words.ElementAtOrDefault(1) && on.ContainsKey((words[0], g)));
            if (target == null)
            {
                Console.WriteLine("nothing to " + line);
                continue;
            }
            on[(words[0], target)]();
            // Lets the handler's effects finish (coroutines, a scene load) and prints the screen
            // that results.
            Play(0);
        }
    }

    // Runs frames of 1/60 s for the seconds given, or until nothing waits, then prints the screen.
    static void Play(float seconds)
    {
        // With seconds > 0, frames run until the clock passes end; "wait 16" runs about 960
        // frames. With 0, at least one frame runs, and more run while a routine or a load is
        // pending.
        var end = Engine.time + seconds;
        do Engine.Frame(1 / 60f);
        while (seconds > 0 ? Engine.time < end : Engine.busy);
        // The blank line separates screens, and the tests split on it.
        Console.WriteLine();
        Print(Engine.roots, "");
    }

    static void Print(IEnumerable<GameObject> objects, string indent)
    {
        // An inactive object is skipped together with its whole subtree.
        foreach (var g in objects.Where(g => g.activeInHierarchy))
        {
            var text = g.GetComponent<Text>();
            var image = g.GetComponent<Image>();
            var scale = g.transform.localScale.x;
            // One line per object, for example Item0 Bread scale 0.75 * means a name, then the
            // sprite name, a scale other than 1 and a click handler. Quoted text, " grey" for an
            // exact grey color and the sprite name appear only when present.
            Console.WriteLine(indent + g.name
                + (text != null ? " \"" + text.text + "\"" : "")
                + (image?.sprite != null ? " " + image.sprite.name : "")
                + (image?.color == Color.grey ? " grey" : "")
                + (scale != 1 ? " scale " + scale : "")
                + (on.ContainsKey(("click", g)) ? " *" : ""));
            // Children follow their parent, indented two more spaces per level.
            Print(Enumerable.Range(0, g.transform.childCount).Select(i => g.transform.GetChild(i).gameObject), indent + "  ");
        }
    }

    static void Menu()
    {
        var menu = new GameObject("Menu");
        var controls = menu.AddComponent<ButtonControls>();
        controls.ad = Source(menu, "MenuIntro");
        controls.adl = Source(menu, "MenuLoop");
        // The intro starts as soon as the menu is built, so "plays MenuIntro" comes before the
        // first printed screen.
        controls.ad.Play();
        Button("Start", controls.start, true);
        Button("Restart", controls.restart, true);
        Button("Quit", controls.Quit, true);
    }

    static void Game()
    {
        // All wiring happens inside buildScene, before the next Frame calls Start on these
        // behaviours, so Start sees every field already set.
        var manager = new GameObject("DialogueManager");
        var dm = manager.AddComponent<DialogueManager>();
        var select = manager.AddComponent<SelectItem>();
        foreach (var clip in Enumerable.Range(1, 6).SelectMany(i => new[] { "Giris" + i, "Loop" + i }).Append("mafiachoice").Append("mafiachoiceloop"))
        {
            // Sets fields of the same name by reflection: Giris1, Loop1 through Giris6, Loop6,
            // then mafiachoice and mafiachoiceloop. A name with no such field makes GetField
            // return null and throw here.
            typeof(DialogueManager).GetField(clip).SetValue(dm, Source(manager, clip));
        }
        dm.audioSource = dm.Giris1;
        dm.audioSourceL = dm.Loop1;
        dm.cs = cases.cs;
        dm.mafiaD = cases.mafiaD;
        dm.mafiaY = cases.mafiaY;
        dm.msprites = cases.msprites;

        dm.DayText = Make("DayText", true).AddComponent<Text>();
        dm.NPCPhoto = Picture("NPCPhoto", false);
        dm.ignores = new[] { Picture("Strike1", true), Picture("Strike2", true) };
        dm.Work = Make("Work", false);
        // Trigger creates it inactive, so it is switched on here. It still shows only while its
        // parent Work is active.
        dm.NewButton = Trigger("NewButton", dm.Work, null, "itsstart");
        dm.NewButton.SetActive(true);
        dm.buttonparent = Make("Replies", false);
        // Each flag names a bool field of DialogueTrigger that is set to true; Reply2 gets a null
        // flag, so none of its flags is set.
        dm.buttons = new[] { "itsdone", null, "itsignore", "itspolice" }
            .Select((flag, i) => Trigger("Reply" + (i + 1), dm.buttonparent, null, flag)).ToArray();
        // One police reply button for each entry in policeReplies, each flagged diadone.
        dm.pbuttons = cases.policeReplies
            .Select((texts, i) => Trigger("PoliceReply" + (i + 1), dm.buttonparent, texts, "diadone")).ToArray();
        dm.Police = Trigger("Police", null, cases.police, "itsstart");
        dm.friend = Button("friend", dm.ColseFriend, false);
        dm.Boss = Button("Boss", dm.ColseFriend, false);
        dm.Mafia = Trigger("Mafia", null, cases.mafia, "itsstart");
        // Needs at least three mafiaReplies, indexed 0 to 2 alongside the flags.
        dm.mbuttons = new[] { "itsdone", "itsdead", "itspolice" }
            .Select((flag, i) => Trigger("MafiaReply" + (i + 1), null, cases.mafiaReplies[i], flag)).ToArray();
        dm.Items = Enumerable.Range(0, 5).Select(i =>
        {
            // The lambda captures the Select index, so Item3 calls Selectitemnumber(3).
            var item = Button("Item" + i, () => select.Selectitemnumber(i), false);
            item.AddComponent<Image>();
            // The printed resting scale is 0.75; the tests watch a hover change it and a leave
            // restore it.
            item.transform.localScale = new Vector3(0.75f, 0.75f, 1);
            on[("hover", item)] = () => select.IsSelected(item);
            on[("leave", item)] = () => select.IsSelecteded(item);
            return item;
        }).ToArray();

        dm.PTP = Make("PTP", true);
        dm.NTP = Make("NTP", true);
        // Prefabs is inactive, so PT and NT are hidden even though they are active themselves.
        var prefabs = Make("Prefabs", false);
        dm.PT = Bubble("PT", prefabs);
        dm.NT = Bubble("NT", prefabs);
        dm.GoodScene = Button("GoodScene", dm.goMenu, false);
        dm.DeadScene = Button("DeadScene", dm.goMenu, false);
        dm.FiredScene = Button("FiredScene", dm.goMenu, false);
        Button("Exit", dm.Exit, true);
    }

    static GameObject Make(string name, bool active, GameObject parent = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        g.SetActive(active);
        return g;
    }

    static GameObject Button(string name, Action click, bool active, GameObject parent = null)
    {
        var g = Make(name, active, parent);
        on[("click", g)] = click;
        return g;
    }

    static GameObject Picture(string name, bool active)
    {
        return Make(name, active).AddComponent<Image>().gameObject;
    }

    static GameObject Trigger(string name, GameObject parent, Texts dialogue, string flag)
    {
        var trigger = Make(name, false, parent).AddComponent<DialogueTrigger>();
        trigger.dialogue = dialogue;
        if (flag != null) typeof(DialogueTrigger).GetField(flag).SetValue(trigger, true);
        on[("click", trigger.gameObject)] = trigger.TriggerDialogue;
        return trigger.gameObject;
    }

    /// <summary>
    /// The Name and Line children give a copy of the bubble its two Text fields, because
    /// Instantiate copies children too.
    /// </summary>
    static GameObject Bubble(string name, GameObject parent)
    {
        var bubble = Make(name, true, parent);
        Make("Name", true, bubble).AddComponent<Text>();
        Make("Line", true, bubble).AddComponent<Text>();
        return bubble;
    }

    // Every intro lasts 5 s, every loop 10 s.
    static AudioSource Source(GameObject owner, string clip)
    {
        var source = owner.AddComponent<AudioSource>();
        // "MenuLoop", "Loop3" and "mafiachoiceloop" contain "loop" once lowercased and last 10 s;
        // "MenuIntro" and "Giris3" last 5 s.
        source.clip = new AudioClip { name = clip, length = clip.ToLower().Contains("loop") ? 10 : 5 };
        return source;
    }
}
