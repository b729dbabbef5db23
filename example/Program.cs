// Plays the engine's part for the game's menus: builds the scene that the editor would, reads
// commands (up, down, left, right, action, back, quit) one a line, hands each to the Rewired
// stand-in for one frame, plays frames until the tweens settle and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Sprites shared by every slider. Indices 0 and 2 are the positive sprites of its two
    /// PipSprite pairs, so the printout counts a pip as lit when it shows either of them.
    /// </summary>
    static readonly Sprite[] Pips = { new Sprite { name = "on" }, new Sprite { name = "off" }, new Sprite { name = "on dim" }, new Sprite { name = "off dim" } };

    /// <summary>
    /// Each slider's ten pip Images, by slider name, kept here so the printout can read them; the
    /// slider's m_Pips field is non-public.
    /// </summary>
    static readonly Dictionary<string, List<Image>> PipsOf = new Dictionary<string, List<Image>>();

    /// <summary>
    /// Makes a UI object with a RectTransform and the given components at local (0, y) under
    /// parent. The printout finds the highlighted item as the one whose local y equals the
    /// cursor's.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float y, params Type[] components)
    {
        GameObject go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(0f, y);
        return go;
    }

    static Menu MakeMenu(string name, string enter, string exit, string escape, Vector2 camera, params GameObject[] items)
    {
        GameObject go = new GameObject(name);
        // Left inactive while its fields are filled in; Main activates it only after both menus
        // are built.
        go.SetActive(false);
        Menu menu = go.AddComponent<Menu>();
        menu.m_EnterTag = enter;
        menu.m_ExitTags = new[] { exit };
        menu.m_EscapeEvent = escape;
        menu.m_CameraLocation = camera;
        menu.m_Items.AddRange(items);
        // The cursor starts at local y 0, which is the height of each menu's first item here.
        menu.m_Cursor = Ui(name + " cursor", go.transform, 0f);
        foreach (GameObject item in items) item.transform.parent = go.transform;
        return menu;
    }

    static SliderMenuOption MakeSlider(string name, int y, int defaultValue)
    {
        GameObject go = Ui(name, null, y);
        go.SetActive(false);
        SliderMenuOption slider = go.AddComponent<SliderMenuOption>();
        slider.m_MaxVal = 10;
        slider.m_DefaultVal = defaultValue;
        slider.m_EventID = name + "Volume";
        slider.m_PrefsID = name;
        slider.m_Width = 100f;
        slider.m_ThisText = Ui(name + " label", go.transform, 0f, typeof(Text)).GetComponent<Text>();
        slider.m_PipSprites = new[] { new SliderMenuOption.PipSprite { m_PositiveSprite = Pips[0], m_NegativeSprite = Pips[1] },
                                      new SliderMenuOption.PipSprite { m_PositiveSprite = Pips[2], m_NegativeSprite = Pips[3] } };
        PipsOf[name] = Enumerable.Range(0, 10).Select(i => Ui(name + " pip", go.transform, 0f, typeof(Image)).GetComponent<Image>()).ToList();
        // m_Pips is non-public, so it is set by reflection to the same list the printout reads.
        typeof(SliderMenuOption).GetField("m_Pips", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(slider, PipsOf[name]);
        // The scene keeps each slider's value in prefs, which the options menu saves on exit.
        Messenger<int>.AddListener(slider.m_EventID, value => SaveManager.SetInt(name, value));
        go.SetActive(true);
        return slider;
    }

    static void Main()
    {
        // Only the camera's x and y are read back. They must equal one menu's m_CameraLocation:
        // zero for the main menu or (20, 0) for the options menu.
        new GameObject("Main Camera", typeof(Camera)).transform.position = new Vector3(0f, 0f, -10f);
        GameObject sound = new GameObject("SoundManager");
        // Inactive while its clips are set, so they are in place when it is enabled.
        sound.SetActive(false);
        sound.AddComponent<SoundManager>().m_Clips = new[] { "MenuNavTick", "MenuNavBack", "MenuNavHorizontal" }.Select(n => new AudioClip { name = n }).ToList();
        sound.SetActive(true);
        new GameObject("OptionsManager", typeof(OptionsManager));
        Image icon = new GameObject("SaveIcon", typeof(Image), typeof(SaveIcon)).GetComponent<Image>();
        // Starts hidden; the loop below records whether it shows at any frame.
        icon.enabled = false;

        GameObject options = Ui("Options", null, 0f, typeof(SendMessage));
        // The event equals the main menu's exit tag and the options menu's enter tag.
        options.GetComponent<SendMessage>().m_Event = "OptionsMenu";
        Menu main = MakeMenu("Main menu", "MainMenu", "OptionsMenu", "", Vector2.zero, options);
        // Music is at y 0 with default 5, and Sound is at y -1 with default 7. Each saves its
        // value when "MusicVolume" or "SoundVolume" is broadcast.
        SliderMenuOption[] sliders = { MakeSlider("Music", 0, 5), MakeSlider("Sound", -1, 7) };
        Menu settings = MakeMenu("Options menu", "OptionsMenu", "MainMenu", "MainMenu", new Vector2(20f, 0f), sliders.Select(s => s.gameObject).ToArray());
        settings.m_SaveOnExit = true;
        settings.m_Tween = true;
        main.gameObject.SetActive(true);
        settings.gameObject.SetActive(true);

        Menu[] menus = { main, settings };
        Player player = ReInput.players.GetPlayer(0);
        main.Enter();
        EngineLoop.Step(0.05f);

        // No case matches "start", so the first pass plays one frame with no input and prints the
        // starting screen. After that, commands are read until input ends or "quit" is given.
        string line = "start";
        do
        {
            switch (line)
            {
                case "up": player.SetAxis("Vertical", 1f); break;
                case "down": player.SetAxis("Vertical", -1f); break;
                case "left": player.SetAxis("Horizontal", -1f); break;
                case "right": player.SetAxis("Horizontal", 1f); break;
                case "action": player.Press("Action"); break;
                case "back": player.Press("Escape"); break;
            }
            // This is the input frame. Axes are zeroed just after because SetAxis holds a value
            // until it is set again, so each command acts for one frame.
            EngineLoop.Step(0.05f);
            player.SetAxis("Vertical", 0f);
            player.SetAxis("Horizontal", 0f);
            bool iconShown = icon.enabled;
            // Plays up to 100 more frames (5 seconds at 0.05) while any tween plays. The icon is
            // OR-ed in each frame, so a brief showing still reports as shown.
            for (int frame = 0; frame < 100 && DOTween.TotalPlayingTweens() > 0; frame++)
            {
                EngineLoop.Step(0.05f);
                iconShown |= icon.enabled;
            }
            EngineLoop.Step(0.05f);

            Vector3 cam = Camera.main.transform.position;
            // First throws if the camera rests at neither location.
            Menu active = menus.First(m => m.m_CameraLocation == new Vector2(cam.x, cam.y));
            // Compares local y exactly; First throws if no item sits at the cursor's height.
            GameObject highlighted = active.m_Items.First(i => i.transform.localPosition.y == active.m_Cursor.transform.localPosition.y);
            // Prints, for example, "Music 5" when five of Music's pips show Pips[0] or Pips[2].
            Console.WriteLine("> {0}: menu {1}, highlighted {2}, {3}, save icon {4}", line, active.name, highlighted.name,
                string.Join(", ", sliders.Select(s => s.name + " " + PipsOf[s.name].Count(p => p.sprite == Pips[0] || p.sprite == Pips[2]))), iconShown ? "shown" : "hidden");
        } while ((line = Console.ReadLine()?.Trim()) != null && line != "quit");
    }

}
