using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The remaining scripts, put where the game holds them. Menu: the debug tester (once, it keeps
/// itself across loads), Cube, the scrolling background, the "more" screen's accordion and link
/// text, the modal window's test script. Missions: the colliders root, the weapon manager and a
/// trigger zone, far off in a corner (out of the fights' lines of fire); in "1st" the intro comic
/// over the mission.
/// </summary>
public static class Extras
{
    public static readonly string[][] ComicKeys = {
        new[] { "comics1_1", "comics1_2" }, new[] { "comics2_1", "comics2_2" }, new[] { "comics3_1" } };

    public static void Menu()
    {
        if (Object.FindObjectOfType<RKTesterScript>() == null)
        {
            GameObject tester = new GameObject("Tester");
            tester.AddComponent<RKTesterScript>();
            tester.AddComponent<ScriptForDebug>();
        }
        new GameObject("Cube").AddComponent<Cube>();

        Transform menu = GameObject.Find("MainMenu").transform;
        menu.Find("background2").gameObject.AddComponent<TexturePanning>();
        menu.Find("modalWindow").gameObject.AddComponent<TestModalWindow>();
        Transform more = menu.Find("moreScreen");
        more.gameObject.AddComponent<Accordion>();
        GameObject linksObject = new GameObject("links", typeof(RectTransform));
        linksObject.transform.SetParent(more, false);
        ((RectTransform)linksObject.transform).sizeDelta = new Vector2(1000, 60);
        TextPic links = linksObject.AddComponent<TextPic>();
        links.text = "<a href=site>Site</a> <a href=community>Community</a>";
        linksObject.AddComponent<testHref>();
    }

    public static void Mission()
    {
        GameObject main = GameObject.Find("Main");
        main.AddComponent<WeaponManager>();

        GameObject collidersRoot = new GameObject("CollidersRoot");
        collidersRoot.AddComponent<CollidersRoot>();
        GameObject wall = new GameObject("wall");
        wall.transform.SetParent(collidersRoot.transform, false);
        wall.transform.position = new Vector3(-60, 1, -60);
        wall.AddComponent<BoxCollider>().size = new Vector3(10, 2, 1);
        wall.AddComponent<Renderer>();

        BoxCollider zone = new GameObject("EventTrigger").AddComponent<BoxCollider>();
        zone.isTrigger = true;
        zone.transform.position = new Vector3(-60, 0, -50);
        zone.size = new Vector3(2, 2, 2);
        zone.gameObject.AddComponent<EventTrigger>().fraction = Fraction.Friendly;

        if (SceneManager.GetActiveScene().name == "1st") Comics();
    }

    /// <summary>
    /// "Comics": the comic's logic; its canvas "Comics/comicsCanvas" holds the paged scroll
    /// (pages page0..page2, each a tap button with a background, a foreground shown on the first
    /// tap and a dialog line) and the skip button that leaves the comic. The mission's time stands
    /// still while the comic is up.
    /// </summary>
    static void Comics()
    {
        GameObject root = new GameObject("Comics");
        ComicsTest comics = root.AddComponent<ComicsTest>();
        PageAnimationController controller = root.AddComponent<PageAnimationController>();
        comics.comicsCanvas = Wire.Child<Canvas>(root.transform, "comicsCanvas");
        controller.hScroll = Wire.Child<HorizontalScrollSnap>(comics.comicsCanvas.transform, "scrollSnap");
        int count = ComicKeys.Length;
        controller.backgrounds = new Animator[count];
        controller.foregrounds = new Animator[count];
        for (int i = 0; i < count; i++)
        {
            ComicsPage page = Wire.Child<ComicsPage>(controller.hScroll.transform, "page" + i);
            page.keys = ComicKeys[i];
            page.bResetClickLayersOnAppear = true;
            controller.backgrounds[i] = Wire.Child<Animator>(page.transform, "background");
            controller.foregrounds[i] = Wire.Child<Animator>(page.transform, "foreground");
            controller.foregrounds[i].gameObject.SetActive(false);
            page.animatedLayers = new[] { controller.backgrounds[i].gameObject, controller.foregrounds[i].gameObject };
            page.clickAnimatedObjects = new[] { controller.foregrounds[i].gameObject };
            page.dialogLabel = Wire.Child<Text>(page.transform, "dialog");
            page.gameObject.AddComponent<Button>().onClick.AddListener(page.pageClicked);
        }
        Button skip = Wire.Child<Button>(comics.comicsCanvas.transform, "skipButton");
        skip.onClick.AddListener(() => controller.StartCoroutine(controller.comicsSkipped()));
        skip.onClick.AddListener(comics.comicsFinished);
        // The comic's opening animation stops the mission by an animation event.
        comics.BroadcastMessage("stop");
    }
}
