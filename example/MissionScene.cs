/*
 * Builds a mission scene in code: a "Main" object carrying the mission logic, a full-screen UI
 * canvas, the player camera, the hero's start point and a ground collider. Control<T> puts an
 * Image and a T component on a rectangle that Ui creates and places by anchors. The on-screen
 * controls go under one inactive "Controlls" parent. Panels.Build runs last because it looks that
 * parent up by name under the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A mission scene ("1st", "Level_2".."Level_8"): the mission's logic and controls under "Main",
/// the player camera, the hero's start point and the ground.
/// </summary>
public static class MissionScene
{
    public static void Build()
    {
        GameObject main = new GameObject("Main");
        main.AddComponent<MainController>();
        main.AddComponent<MainInGameLogic>();

        // Anchors from 0 to 1 with zero size stretch the canvas over its whole parent.
        RectTransform canvas = Ui("InGameCanvas", main.transform, Vector2.zero, Vector2.one, Vector2.zero);
        canvas.gameObject.AddComponent<Canvas>();
        canvas.gameObject.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920, 1080);

        // Off until MainInGameLogic.Initialize turns the controls on.
        RectTransform controls = Ui("Controlls", canvas, Vector2.zero, Vector2.one, Vector2.zero);
        controls.gameObject.SetActive(false);
        // The joystick area covers the left 40% of the screen's width and the bottom 60% of its
        // height.
        RectTransform joystick = Control<JoysticController>("JoystickArea", controls, Vector2.zero, new Vector2(0.4f, 0.6f), Vector2.zero);
        // Both anchors sit at the centre, so the body is a 200 by 200 square centred in the
        // joystick area.
        RectTransform body = Ui("JoysticBody", joystick, Vector2.one * 0.5f, Vector2.one * 0.5f, new Vector2(200, 200));
        body.gameObject.AddComponent<Image>();
        body.gameObject.SetActive(false);
        Ui("JoysticButton", body, Vector2.one * 0.5f, Vector2.one * 0.5f, new Vector2(80, 80)).gameObject.AddComponent<Image>();
        // This area starts at 40% of the width, where the joystick area ends, and runs to the
        // right edge at full height.
        Control<AreaController>("AreaControl", controls, new Vector2(0.4f, 0f), Vector2.one, Vector2.zero);
        // The second Control<T> overload passes only a centre point and a fixed size; GetComponent
        // fetches the FireController that the helper just added.
        Control<FireController>("FireControl", controls, new Vector2(0.9f, 0.25f)).GetComponent<FireController>().continiousPress = true;
        Control<ChangeWeaponController>("ChangeWeapon", controls, new Vector2(0.9f, 0.45f));
        RectTransform reload = Control<ReloadController>("Reload", controls, new Vector2(0.8f, 0.1f));
        Ui("Text", reload, Vector2.zero, Vector2.one, Vector2.zero).gameObject.AddComponent<Text>();
        Ui("WeaponIcon", reload, Vector2.zero, Vector2.one, Vector2.zero).gameObject.AddComponent<Image>();
        Control<AimController>("Aim", controls, new Vector2(0.8f, 0.3f));
        Control<HideController>("Hide", controls, new Vector2(0.7f, 0.1f));
        RectTransform grenades = Control<ThrowController>("Throw", controls, new Vector2(0.9f, 0.65f));
        Ui("Text", grenades, Vector2.zero, Vector2.one, Vector2.zero).gameObject.AddComponent<Text>();

        // The bar spans 5% to 30% of the screen's width and 90% to 95% of its height.
        RectTransform healthBar = Ui("HealthBar", canvas, new Vector2(0.05f, 0.9f), new Vector2(0.3f, 0.95f), Vector2.zero);
        healthBar.gameObject.AddComponent<Slider>();
        healthBar.gameObject.AddComponent<HealthChange>();
        GameObject damageHud = Ui("DamageHUD", canvas, Vector2.zero, Vector2.one, Vector2.zero).gameObject;
        damageHud.AddComponent<bl_IndicatorManager>();
        damageHud.AddComponent<bl_HudDamageManager>();

        GameObject cameraMain = new GameObject("CameraMain");
        // The hero's camera point is 1.5 up at the anchor plus 0.15, which gives 1.65; for a hero
        // at the origin this position matches that point.
        cameraMain.transform.position = new Vector3(0.5f, 1.65f, -2.5f);
        cameraMain.AddComponent<Camera>();
        cameraMain.AddComponent<Follower>();
        cameraMain.AddComponent<MainCameraLogic>();

        GameObject start = new GameObject("HeroStartPoint");
        start.AddComponent<HeroStartPoint>();
        new GameObject("Label").transform.SetParent(start.transform, false);

        BoxCollider floor = new GameObject("Floor").AddComponent<BoxCollider>();
        // A centre of -0.5 with a height of 1 puts the box between y = -1 and 0, so its top face
        // is the ground at y = 0.
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(200, 1, 200);
        CombatContent.Build();
        Extras.Mission();
        Panels.Build(canvas);
    }

    /// <summary>
    /// A UI rectangle stretched between the anchors (fractions of the parent) and grown by size.
    /// </summary>
    static RectTransform Ui(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 size)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rect.SetParent(parent, false);
        rect.anchorMin = anchorMin;
        rect.anchorMax = anchorMax;
        // sizeDelta is added to the span between the anchors; when the two anchors are equal, it
        // is the whole size.
        rect.sizeDelta = size;
        rect.anchoredPosition = Vector2.zero;
        return rect;
    }

    static RectTransform Control<T>(string name, Transform parent, Vector2 anchorMin, Vector2 anchorMax, Vector2 size) where T : Controller
    {
        RectTransform rect = Ui(name, parent, anchorMin, anchorMax, size);
        rect.gameObject.AddComponent<Image>();
        rect.gameObject.AddComponent<T>();
        return rect;
    }

    /// <summary>
    /// An on-screen button centred at that point of the screen.
    /// </summary>
    static RectTransform Control<T>(string name, Transform parent, Vector2 at) where T : Controller
    {
        // At (0.9, 0.25), for example, this gives a 120 by 120 button centred 90% across the
        // screen and 25% up from the bottom.
        return Control<T>(name, parent, at, at, new Vector2(120, 120));
    }
}
