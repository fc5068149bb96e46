/*
 * Builds the main menu and gameplay scenes as object hierarchies when Engine loads them by name.
 * Make creates a named object with its components, active flag and parent. AddButton and Tip build
 * on Make for clickable buttons and hidden text objects. MainMenu fills the fields of AdManager
 * and UIController, Gameplay fills those of gamecontroller, MissionController and the minimap, and
 * Level builds one animal's level. The console commands and GameObject.Find reach these objects
 * only by the names given here.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The two scenes the scripts load by name, as the editor's scenes would hold them: the objects the
/// scripts look up or are handed, with the fields they read set. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Nothing is built here. Each load of a name runs its builder afresh, so a return to the main
    /// menu makes new objects with the same display level.
    /// </summary>
    public static void Add(int displayLevel)
    {
        Engine.AddScene("mainmenu", () => MainMenu(displayLevel));
        Engine.AddScene("gameplay", Gameplay);
    }

    /// <summary>
    /// A Transform type among the components, such as RectTransform, becomes the object's
    /// transform. A null parent leaves the object at the scene root, and an inactive parent hides
    /// it whatever its own flag.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true, params Type[] components)
    {
        var g = new GameObject(name, components);
        g.SetActive(active);
        g.transform.SetParent(parent?.transform);
        return g;
    }

    static GameObject AddButton(string name, GameObject parent, Action<Button> onClick, bool interactable = true)
    {
        var b = Make(name, parent, true, typeof(Button)).GetComponent<Button>();
        b.interactable = interactable;
        // The listener passes the clicked Button, so one handler such as MainMenuButtonClickFunc
        // serves every button wired to it.
        b.onClick.AddListener(() => onClick(b));
        return b.gameObject;
    }

    static GameObject Tip(string name, GameObject parent) => Make(name, parent, false, typeof(Text));

    static void MainMenu(int displayLevel)
    {
        // The status is set before any frame runs the scene's scripts, so AdManager's Awake copies
        // this level into displayStatus.
        Make("AdManager", null, true, typeof(AdManager)).GetComponent<AdManager>().status = displayLevel;
        var canvas = Make("Canvas");
        var ui = Make("UIController", null, true, typeof(UIController)).GetComponent<UIController>();
        ui.mainmenuPanel = Make("mainmenuPanel", canvas);
        ui.settingsPanel = Make("settingsPanel", canvas, false);
        // The scripts never show the exit panel, so the scene shows it from the start.
        ui.exitPanel = Make("exitPanel", canvas);
        ui.levelselectionPanel = Make("levelselectionPanel", canvas, false);
        ui.loadingPanel = Make("loadingPanel", canvas, false);
        ui.addsGameObject = Make("adds", canvas);
        ui.buttonClickSound = Make("buttonClickSound", null, true, typeof(AudioSource));
        ui.musicSoundGameobject = Make("music", null, true, typeof(AudioSource));
        // These names are what the click command matches.
        foreach (var name in new[] { "play", "rateus", "moregames", "settings", "exit" })
            AddButton(name, ui.mainmenuPanel, ui.MainMenuButtonClickFunc);
        AddButton("exityes", ui.exitPanel, ui.MainMenuButtonClickFunc);
        AddButton("exitno", ui.exitPanel, ui.MainMenuButtonClickFunc);
        AddButton("levelback", ui.levelselectionPanel, ui.MainMenuButtonClickFunc);
        AddButton("settingsback", ui.settingsPanel, ui.MainMenuButtonClickFunc);
        // Each array holds the button objects, with the on button first.
        ui.sound = new[] { "soundon", "soundoff" }.Select(n => AddButton(n, ui.settingsPanel, ui.MainMenuButtonClickFunc)).ToArray();
        ui.music = new[] { "musicon", "musicoff" }.Select(n => AddButton(n, ui.settingsPanel, ui.MainMenuButtonClickFunc)).ToArray();
        ui.normalSprite = new Sprite { name = "normal" };
        var adLocked = new Sprite { name = "adlocked" };
        // Fifteen level buttons named 1 to 15 are each built non-interactable, so none takes a
        // click until the scripts enable it. Each gets a Locked image with the ad-locked sprite, a
        // Lock object, and an inactive LT that holds the number text.
        ui.levelButtonsGameObjects = Enumerable.Range(1, 15).Select(level =>
        {
            var button = AddButton(level.ToString(), ui.levelselectionPanel, ui.levelsButtonClick, false);
            Make("Locked", button, true, typeof(Image)).GetComponent<Image>().sprite = adLocked;
            Make("Lock", button);
            Make("number", Make("LT", button, false), true, typeof(Text));
            return button;
        }).ToArray();
        ui.tipsBack = Make("tipsBack", canvas, false);
        ui.onRewardClick = Tip("onRewardClick", canvas);
        ui.onRewardFail = Tip("onRewardFail", canvas);
        ui.onRewardSuccess = Tip("onRewardSuccess", canvas);
    }

    static void Gameplay()
    {
        var gc = Make("gamecontroller", null, true, typeof(gamecontroller), typeof(AudioSource)).GetComponent<gamecontroller>();
        gc.missionController = Make("MissionController", null, true, typeof(MissionController)).GetComponent<MissionController>();
        // The controllers are linked both ways; MissionController calls back through this field to
        // show the win or lose panel.
        gc.missionController.gameController = gc;
        // The holder is inactive, so the level prefabs and their animals are out of reach of Find,
        // FindObjectsOfType and the frame loop. A copy made with Object.Instantiate goes to the
        // scene root, where it is active.
        var holder = Make("levels", null, false);
        gc.levels = Enumerable.Range(1, 15).Select(level => Level(level, holder)).ToArray();

        var canvas = Make("Canvas");
        gc.loading = Make("loading", canvas, false);
        gc.pausePanel = Make("pausePanel", canvas, false);
        gc.winPanel = Make("winPanel", canvas, false);
        gc.losePanel = Make("losePanel", canvas, false);
        AddButton("pause", canvas, gc.ButtonClick);
        AddButton("zoom", canvas, gc.ButtonClick);
        // Restart and mainmenu exist on several panels, and panels start inactive, so a click by
        // name reaches only the copy on the panel now shown.
        foreach (var (panel, names) in new[] { (gc.pausePanel, "resume restart mainmenu"), (gc.winPanel, "next mainmenu"), (gc.losePanel, "restart mainmenu") })
            foreach (var name in names.Split(' '))
                AddButton(name, panel, gc.ButtonClick);
        // These two call the reward methods directly instead of ButtonClick, and their objects are
        // kept in fields.
        gc.infiniteArrowButton = AddButton("infinitearrow", canvas, b => gc.InfiniteArrow());
        gc.restoreSpeedButton = AddButton("reducespeed", canvas, b => gc.ReduceAnimalSpeed());
        gc.tipsButton = Make("tips", canvas);
        gc.tipsBack = Make("tipsBack", canvas, false);
        gc.onRewardClick = Tip("onRewardClick", canvas);
        gc.onRewardFail = Tip("onRewardFail", canvas);
        gc.onRewardSuccess = Tip("onRewardSuccess", canvas);
        gc.tutorialText = Make("tutorialText", canvas, false);
        gc.zoomImages = new[] { Make("scope", canvas, false), Make("scopeframe", canvas, false) };
        gc.buttonClickSound = Make("buttonClickSound", null, true, typeof(AudioSource));
        gc.soundGameObject = Make("sound", null, true, typeof(AudioSource));
        gc.smowparticles = Make("snowparticles", null, false);
        gc.M = new Material { name = "snowterrain" };
        gc.T = new Material { name = "trees" };
        gc.treesnowTexture = new Texture { name = "snowtrees" };
        gc.treeForestTexture = new Texture { name = "foresttrees" };
        // The terrain starts with its own grass material, while Trees shares gc.T, the same
        // instance the script holds.
        gc.terrainGameObject = Make("terrain", null, true, typeof(MeshRenderer));
        gc.terrainGameObject.GetComponent<MeshRenderer>().material = new Material { name = "grassterrain" };
        gc.Trees = Make("Trees", null, true, typeof(MeshRenderer));
        gc.Trees.GetComponent<MeshRenderer>().material = gc.T;
        Make("arrow", null, true, typeof(ArrowScript));
        Make("light", null, true, typeof(Light), typeof(WFX_LightFlicker));
        // RectTransform among the components becomes the transform, so the cast that follows can
        // give the map its 200 by 100 size.
        var map = Make("minimap", canvas, true, typeof(RectTransform), typeof(Image), typeof(InnerMap));
        ((RectTransform)map.transform).sizeDelta = new Vector2(200, 100);
        Make("markergroup", Make("maparrow", map, true, typeof(RectTransform), typeof(Image), typeof(MapArrow)), true, typeof(RectTransform), typeof(MarkerGroup));
    }

    /// <summary>A level prefab: an animal on layer 13 with its waypoints, its running point and its hit child.</summary>
    static GameObject Level(int level, GameObject holder)
    {
        var root = Make("level " + level, holder);
        var deer = Make("deer", root, true, typeof(Animal), typeof(NavMeshAgent), typeof(Animation), typeof(AudioSource), typeof(MapMarker));
        deer.layer = 13;
        var animal = deer.GetComponent<Animal>();
        // The waypoints, running point and body all sit inside the level root, so
        // Object.Instantiate points the copied Animal and AnimalDeath fields at the copies, not at
        // the prefab.
        animal.pointGameobjectToMove = Make("waypoints", root);
        // Three waypoints lie on the ground plane at (0,0,0), (10,0,0) and (10,0,10).
        foreach (var (x, z) in new[] { (0, 0), (10, 0), (10, 10) })
            Make("waypoint", animal.pointGameobjectToMove).transform.position = new Vector3(x, 0, z);
        animal.runningPoint = Make("runningpoint", root).transform;
        animal.runningPoint.position = new Vector3(50, 0, 50);
        animal.runAwayTime = 3;
        animal.startWalkingSpeed = 2;
        animal.startRunningSpeed = 4;
        animal.idleAnimationString = "idle";
        animal.walkingAnimationString = "walk";
        animal.dieAnimationString = "die";
        animal.runAnimationString = "run";
        Make("body", deer, true, typeof(AnimalDeath)).GetComponent<AnimalDeath>().ParentToSendMessage = deer;
        return root;
    }
}
