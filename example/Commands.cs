/*
 * Runs one text command per call against the engine host. "wait" and "key" act on the host
 * directly. The other commands first resolve a path to a GameObject. "show" prints that object's
 * subtree, and "click", "press", "drag" and "release" send Unity EventSystem pointer events to it.
 * The `pressed` dictionary carries the pointer data from a press to the later drag and release on
 * the same object, so those two commands need a press first. Each pointer command ends with one
 * host step so its effects can be seen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's commands, one a line: wait S, click PATH [X Y], press PATH [X Y], drag PATH X Y,
/// release PATH, key NAME, show PATH. A PATH names a root object and its children, "a/b/c";
/// inactive objects are found too.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One PointerEventData per pressed object. A press creates it, each drag updates its position
    /// and delta, and a release removes it. A second press on the same object replaces the entry
    /// and clears its dragging flag.
    /// </summary>
    static readonly Dictionary<GameObject, PointerEventData> pressed = new Dictionary<GameObject, PointerEventData>();

    public static void Run(string line, TextWriter output)
    {
        // Runs of spaces collapse, so "click  a/b   10 20" gives four words. A blank line or a
        // line starting with "#" does nothing.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        // These two commands need no target, so they return before the path lookup.
        switch (words[0])
        {
            case "wait":
                EngineHost.Run(Number(words[1]));
                return;
            case "key":
                // The key name is matched without regard to case, so "space" and "Space" both give
                // KeyCode.Space.
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                EngineHost.Step();
                return;
        }
        // A missing or unresolved path prints "no object …" and returns without stepping the host.
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        if (target == null)
        {
            output.WriteLine("no object " + (words.Length > 1 ? words[1] : ""));
            return;
        }
        // A point is read only when both X and Y are given. With one coordinate or none, the
        // pointer sits at (0,0).
        Vector2 position = words.Length > 3 ? new Vector2(Number(words[2]), Number(words[3])) : Vector2.zero;
        switch (words[0])
        {
            case "show":
                Show(target.transform, 0, output);
                return;
            case "click":
                // Only the click handler is sent, not pointer down or up.
                Send(target, new PointerEventData(EventSystem.current) { position = position, pressPosition = position }, ExecuteEvents.pointerClickHandler, output);
                break;
            case "press":
                pressed[target] = new PointerEventData(EventSystem.current) { position = position, pressPosition = position };
                Send(target, pressed[target], ExecuteEvents.pointerDownHandler, output);
                break;
            case "drag":
                PointerEventData data;
                if (!pressed.TryGetValue(target, out data))
                {
                    output.WriteLine("press " + words[1] + " first");
                    return;
                }
                // The delta is taken from the previous position: a press at (100,50) and then a
                // drag to (160,50) gives a delta of (60,0).
                data.delta = position - data.position;
                data.position = position;
                // Begin-drag fires only on the first drag after a press. Its result is not
                // reported.
                if (!data.dragging)
                {
                    data.dragging = true;
                    ExecuteEvents.Execute(target, data, ExecuteEvents.beginDragHandler);
                }
                Send(target, data, ExecuteEvents.dragHandler, output);
                break;
            case "release":
                if (!pressed.TryGetValue(target, out data))
                {
                    output.WriteLine("press " + words[1] + " first");
                    return;
                }
                // The entry is removed first, so any later drag or release needs a new press.
                pressed.Remove(target);
                Send(target, data, ExecuteEvents.pointerUpHandler, output);
                if (data.dragging) ExecuteEvents.Execute(target, data, ExecuteEvents.endDragHandler);
                break;
            default:
                output.WriteLine("unknown command " + words[0]);
                return;
        }
        // Runs after click, press, drag and release only. "show" and the early returns do not
        // step.
        EngineHost.Step();
    }

    static void Send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> handler, TextWriter output) where T : IEventSystemHandler
    {
        // ExecuteEvents.Execute calls handlers on the target's own components only and returns
        // false when none took the event. An inactive target is flagged in the message.
        if (!ExecuteEvents.Execute(target, data, handler))
            output.WriteLine(target.name + ": nothing takes it" + (target.activeInHierarchy ? "" : " (inactive)"));
    }

    static float Number(string word)
    {
        // Invariant culture, so "0.5" parses the same in every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The object at that path, the active one first where names repeat.
    /// </summary>
    public static GameObject Find(string path)
    {
        // Splits at the first slash only: "Main/InGameCanvas/Messages" gives the root "Main" and
        // the rest "InGameCanvas/Messages", which Transform.Find walks as a path.
        string[] parts = path.Split(new[] { '/' }, 2);
        // FindObjectsOfTypeAll also returns inactive objects. A root is an object with no parent.
        // OrderBy is stable, so among equally active matches the enumeration order decides.
        return Resources.FindObjectsOfTypeAll<GameObject>()
            .Where(go => go.transform.parent == null && go.name == parts[0])
            .Select(go => parts.Length == 1 ? go.transform : go.transform.Find(parts[1]))
            .Where(t => t != null)
            .OrderBy(t => t.gameObject.activeInHierarchy ? 0 : 1)
            .Select(t => t.gameObject).FirstOrDefault();
    }

    /// <summary>
    /// The object's line, then each child's, indented: active state and what its Text, Image,
    /// Slider, Dropdown, Button and Animator hold; the object's own world pose; a character's
    /// health, state and whether it hides; the mission's money, progress, loot lying and
    /// achievements; the Camera's field of view and the AudioSource's clip.
    /// </summary>
    static void Show(Transform t, int depth, TextWriter output)
    {
        GameObject go = t.gameObject;
        // Two spaces of indent per depth level.
        var parts = new List<string> { new string(' ', depth * 2) + go.name + (go.activeSelf ? "" : " (inactive)") };
        Text text = go.GetComponent<Text>();
        // Newlines are escaped so that each object stays on one output line.
        if (text != null) parts.Add("text=\"" + text.text.Replace("\n", "\\n") + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) parts.Add("sprite=" + image.sprite.name);
        if (image != null && !image.enabled) parts.Add("image off");
        Slider slider = go.GetComponent<Slider>();
        if (slider != null) parts.Add("value=" + slider.value.ToString(CultureInfo.InvariantCulture));
        Dropdown dropdown = go.GetComponent<Dropdown>();
        if (dropdown != null) parts.Add("value=" + dropdown.value);
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) parts.Add("not interactable");
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.playedState != null) parts.Add("state=" + animator.playedState);
        // The pose is printed for the top object only, and not for UI RectTransforms.
        if (depth == 0 && !(t is RectTransform)) parts.Add("position=" + t.position + " rotation=" + t.eulerAngles);
        CharacterMain character = go.GetComponent<CharacterMain>();
        // Printed only once the character reports it is initialized.
        if (character != null && character.amIInitialized) parts.Add("health=" + character.characterHealth + " " + character.GetCurrentCharacterState() + (character.cachedCharacterController.amIHiding ? " hiding" : ""));
        MainInGameLogic logic = go.GetComponent<MainInGameLogic>();
        // Lists only the achievements whose current value is above zero, as "name=value" joined by
        // commas.
        if (logic != null && logic.Initialized)
            parts.Add("money=" + logic.cachedGameData.softMoneyAmount + " progress=" + logic.mainvariables.progressPercent + "% loot=" + logic.lootManager.lootItems.Count + " done: "
                + string.Join(",", Enum.GetValues(typeof(MainInGameLogic.WhatToDoAchievement)).Cast<MainInGameLogic.WhatToDoAchievement>()
                    .Where(a => logic.mainAchievements.GetcurrentAchievementValue(a) > 0).Select(a => a + "=" + logic.mainAchievements.GetcurrentAchievementValue(a))));
        Camera camera = go.GetComponent<Camera>();
        if (camera != null) parts.Add("fieldOfView=" + camera.fieldOfView.ToString(CultureInfo.InvariantCulture));
        AudioSource audio = go.GetComponent<AudioSource>();
        if (audio != null && audio.clip != null) parts.Add("clip=" + audio.clip.name);
        output.WriteLine(string.Join(" ", parts));
        // Recurses into every child, inactive ones included, one depth deeper.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), depth + 1, output);
    }
}
