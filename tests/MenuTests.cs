/*
 * Drives the Menu component with simulated Rewired input and Messenger broadcasts. The constructor
 * adds the main camera, options manager and sound manager the menu uses. Build makes a menu that
 * opens on "Enter" and closes on "Back", and records the "Open", "Back" and "Volume" messages in
 * m_Heard. Input holds an axis for one frame and releases it for one, so each call is a single
 * step; Press lasts one frame. Cursor reads the cursor's y, which follows the highlighted item's
 * y: 0, -1, -2 down the list.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    /// <summary>
    /// Player 0 is the input source that Input and Press write to.
    /// </summary>
    readonly Player m_Player = ReInput.players.GetPlayer(0);
    readonly List<string> m_Heard = new List<string>();
    Menu m_Menu;

    public MenuTests()
    {
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("Options", typeof(OptionsManager));
        Make<SoundManager>("Sound", s => s.m_Clips = new List<AudioClip>());
    }

    /// <summary>
    /// Items are ordered on screen by y; these tests place them at 0, -1 and -2 from the top.
    /// </summary>
    static GameObject Item<T>(string name, int y) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
        go.transform.localPosition = new Vector3(0f, y);
        return go;
    }

    /// <summary>
    /// Builds a slider with max pips starting at value; the pip list is filled through SetField
    /// with one Image per step.
    /// </summary>
    static SliderMenuOption Slider(int y, int max, int value)
    {
        return Make<SliderMenuOption>("Slider", s =>
        {
            s.transform.localPosition = new Vector3(0f, y);
            s.m_MaxVal = max;
            s.m_DefaultVal = value;
            s.m_EventID = "Volume";
            s.m_PrefsID = "Volume";
            s.m_ThisText = new GameObject("Label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            s.m_PipSprites = new SliderMenuOption.PipSprite[2];
            for (int i = 0; i < 2; i++) s.m_PipSprites[i] = new SliderMenuOption.PipSprite { m_PositiveSprite = new Sprite(), m_NegativeSprite = new Sprite() };
            SetField(s, "m_Pips", Enumerable.Range(0, max).Select(i => new GameObject("Pip", typeof(RectTransform), typeof(Image)).GetComponent<Image>()).ToList());
        }, typeof(RectTransform));
    }

    void Build(params GameObject[] items)
    {
        m_Menu = Make<Menu>("Menu", m =>
        {
            m.m_EnterTag = "Enter";
            m.m_ExitTags = new[] { "Back" };
            m.m_EscapeEvent = "Back";
            m.m_CameraLocation = new Vector2(30f, 5f);
            m.m_Cursor = new GameObject("Cursor", typeof(RectTransform));
            m.m_Items.AddRange(items);
        });
        // foreach gives each iteration its own e, so each listener records its own message name.
        foreach (string e in new[] { "Open", "Back" }) Messenger.AddListener(e, () => m_Heard.Add(e));
        Messenger<int>.AddListener("Volume", v => m_Heard.Add("Volume " + v));
    }

    void Enter()
    {
        Messenger.Broadcast("Enter");
        Frames(1);
    }

    void Input(string axis, float value)
    {
        m_Player.SetAxis(axis, value);
        Frames(1);
        m_Player.SetAxis(axis, 0f);
        Frames(1);
    }

    void Press(string button)
    {
        m_Player.Press(button);
        Frames(1);
    }

    float Cursor { get { return m_Menu.m_Cursor.transform.localPosition.y; } }

    [Fact]
    public void EnterStepChangeActAndGoBack()
    {
        // Slider at value 4 with max 10, then an Open item. The Action pressed right after
        // entering is expected to do nothing, the camera moves to m_CameraLocation at z -10, and
        // the highlighted slider's label is white.
        SliderMenuOption slider = Slider(0, 10, 4);
        Build(slider.gameObject, Item<SendMessage>("Open", -1));
        m_Menu.m_SaveOnExit = true;
        m_Menu.m_Items[1].GetComponent<SendMessage>().m_Event = "Open";

        Messenger.Broadcast("Enter");
        Press("Action");
        Assert.Empty(m_Heard);
        Assert.Equal(new Vector3(30f, 5f, -10f), Camera.main.transform.position);
        Assert.Equal(0f, Cursor);
        Assert.Equal(Color.white, slider.m_ThisText.color);

        // Right raises the slider from 4 to 5, which is broadcast as Volume 5; moving down
        // highlights the Open item and turns the slider label gray.
        Input("Horizontal", 1f);
        Input("Vertical", -1f);
        Assert.Equal(-1f, Cursor);
        Assert.Equal(Color.gray, slider.m_ThisText.color);
        Press("Action");
        Press("Action");
        Enter();
        Input("Vertical", -1f);
        Press("Action");
        // Escape sends the escape event Back, and m_SaveOnExit writes the prefs file; once the
        // menu has closed, a further Action adds nothing.
        Press("Escape");
        Assert.Equal(new[] { "Volume 5", "Open", "Open", "Back" }, m_Heard);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
        Press("Action");
        Assert.Equal(4, m_Heard.Count);
    }

    [Fact]
    public void HighlightWrapsAndSliderStopsAtItsBounds()
    {
        SliderMenuOption slider = Slider(0, 2, 2);
        Build(slider.gameObject, Item<SendMessage>("B", -1), Item<SendMessage>("C", -2));
        Enter();
        Input("Vertical", 1f);
        // Up from the top wraps to the bottom item at -2.
        Assert.Equal(-2f, Cursor);
        // Holding down for three frames is expected to move only once, wrapping from the bottom
        // (-2) to the top (0).
        m_Player.SetAxis("Vertical", -1f);
        Frames(3);
        Assert.Equal(0f, Cursor);
        m_Player.SetAxis("Vertical", 0f);
        Frames(1);

        // The slider starts at its max of 2, so right still broadcasts 2; left then gives 1 and 0,
        // and the last press stays at 0.
        Input("Horizontal", 1f);
        Input("Horizontal", -1f);
        Input("Horizontal", -1f);
        Input("Horizontal", -1f);
        Assert.Equal(new[] { "Volume 2", "Volume 1", "Volume 0", "Volume 0" }, m_Heard);
    }

    [Fact]
    public void BackButtonActsLikeActionWhenTheMenuHasNone()
    {
        // With m_UsesBackButton false, the Action2 button is expected to activate the highlighted
        // item like Action does.
        Build(Item<SendMessage>("Open", 0));
        m_Menu.m_UsesBackButton = false;
        m_Menu.m_Items[0].GetComponent<SendMessage>().m_Event = "Open";
        Enter();
        Press("Action2");
        Assert.Equal(new[] { "Open" }, m_Heard);
    }

    [Fact]
    public void ReenableMenusGivesControlBackOnlyToMenusThatHadIt()
    {
        // The idle menu has a different enter tag and never had control, so ReenableMenus returns
        // control only to the main menu; Action then fires that menu's second item, Back, not the
        // idle menu's Open.
        Build(Item<SendMessage>("A", 0), Item<SendMessage>("B", -1));
        Menu idle = Make<Menu>("Idle", m => { m.m_EnterTag = "Other"; m.m_Items.Add(Item<SendMessage>("C", 0)); });
        idle.m_Items[0].GetComponent<SendMessage>().m_Event = "Open";
        m_Menu.m_Items[1].GetComponent<SendMessage>().m_Event = "Back";
        Enter();
        Messenger.Broadcast("DisableMenus");
        Input("Vertical", -1f);
        Assert.Equal(0f, Cursor);
        Messenger.Broadcast("ReenableMenus");
        Input("Vertical", -1f);
        Assert.Equal(-1f, Cursor);
        Press("Action");
        Assert.Equal(new[] { "Back" }, m_Heard);
    }

    [Fact]
    public void TweenedCameraGivesControlOnlyWhenDone()
    {
        // While the camera is still tweening, input is ignored and the cursor stays at 0; ten 0.05
        // s frames are enough for the camera to arrive.
        Build(Item<SendMessage>("A", 0), Item<SendMessage>("B", -1));
        m_Menu.m_Tween = true;
        Enter();
        Input("Vertical", -1f);
        Assert.Equal(0f, Cursor);
        Assert.NotEqual(new Vector3(30f, 5f, -10f), Camera.main.transform.position);
        Frames(10);
        Assert.Equal(new Vector3(30f, 5f, -10f), Camera.main.transform.position);
        Input("Vertical", -1f);
        Assert.Equal(-1f, Cursor);

        // With m_MoveCam off, entering moves the content parent by the negated camera location
        // (-30,-5) at z -10 instead of moving the camera.
        m_Menu.m_MoveCam = false;
        m_Menu.m_MoveableParent = new GameObject("Content").transform;
        Enter();
        Assert.Equal(new Vector3(-30f, -5f, -10f), m_Menu.m_MoveableParent.localPosition);
    }

    [Fact]
    public void ItemsForOtherPlatformsAreLeftOut()
    {
        // Scene sets the platform to LinuxPlayer, so the Android-only item is expected to be
        // dropped from m_Items and deactivated, while the Linux/Windows item stays.
        GameObject mobile = Item<PlatformActiveOn>("Rate us", 0), desktop = Item<PlatformActiveOn>("Quit", -1);
        mobile.GetComponent<PlatformActiveOn>().m_Platforms = new[] { RuntimePlatform.Android };
        desktop.GetComponent<PlatformActiveOn>().m_Platforms = new[] { RuntimePlatform.LinuxPlayer, RuntimePlatform.WindowsPlayer };
        Build(mobile, desktop, Item<SendMessage>("Play", -2));
        Assert.Equal(new[] { "Quit", "Play" }, m_Menu.m_Items.Select(i => i.name));
        Assert.False(mobile.activeSelf);

        // With no items left, only Escape does anything: it sends Back.
        m_Menu.m_Items.Clear();
        Enter();
        Input("Vertical", -1f);
        Input("Horizontal", 1f);
        Press("Action");
        Press("Escape");
        Assert.Equal(new[] { "Back" }, m_Heard);
    }
}
