/*
 * Tests level objects in the Scene fixture: resettable tiles, player-proximity sensors,
 * secret-room sounds and sprite animation. Listeners append names to m_Heard, so the assertions
 * check both the order of events and how many fired. Sensor builds a LevelStart that holds the
 * player and the current room, then a turret whose TileData points at its own room. PlayerAt moves
 * the player and runs three 0.05 s frames, which is more than the sensor's 0.1 s check interval.
 * Console redirects standard output to capture log lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LevelObjectTests : Scene
{
    /// <summary>
    /// Records event names in the order they fire; xUnit builds a new instance for each test, so
    /// every test starts with an empty list.
    /// </summary>
    readonly List<string> m_Heard = new List<string>();

    static Transform Room(string name)
    {
        return new GameObject(name).transform;
    }

    /// <summary>
    /// Swaps Console.Out for a StringWriter while action runs and restores the previous writer in
    /// finally, so a throwing action can't leave output redirected for later tests.
    /// </summary>
    static string Console(Action action)
    {
        TextWriter was = System.Console.Out;
        var writer = new StringWriter();
        System.Console.SetOut(writer);
        try { action(); }
        finally { System.Console.SetOut(was); }
        return writer.ToString();
    }

    [Fact]
    public void ResetPutsBackAndFiresTheEventsThatHaveListeners()
    {
        // Set up while the object is inactive, so the starting position (2,3), the listeners and
        // reset-on-enable are in place before activation.
        Reset reset = Make<Reset>("Crate", r =>
        {
            r.transform.localPosition = new Vector3(2f, 3f);
            r.m_SharedEvent.AddListener(() => m_Heard.Add("shared"));
            r.m_ResetEvent.AddListener(() => m_Heard.Add("died"));
            r.m_ResetOnEnable = true;
        });
        // TileSetup records the state to return to; moving to (9,9) afterwards gives TryReset
        // something to undo.
        reset.TileSetup();
        reset.transform.localPosition = new Vector3(9f, 9f);
        // With a true first argument the expected events are shared then died; the later call with
        // false expects shared then left, so the first argument chooses between the death and
        // leave events.
        reset.TryReset(true, true);
        Assert.Equal(new Vector3(2f, 3f), reset.transform.localPosition);
        reset.m_LeaveEvent.AddListener(() => m_Heard.Add("left"));
        reset.TryReset(false, true);
        Assert.Equal(new[] { "shared", "died", "shared", "left" }, m_Heard);

        // With CanReset false, TryReset is expected to neither move the object nor fire anything,
        // so the count stays at 4.
        reset.CanReset = false;
        reset.transform.localPosition = new Vector3(9f, 9f);
        reset.TryReset(true, true);
        Assert.Equal(4, m_Heard.Count);
        reset.CanReset = true;
        // Deactivating and reactivating triggers the reset-on-enable path, which puts the object
        // back at (2,3) and adds three events (4 to 7).
        reset.gameObject.SetActive(false);
        reset.gameObject.SetActive(true);
        Assert.Equal(new Vector3(2f, 3f), reset.transform.localPosition);
        Assert.Equal(7, m_Heard.Count);
    }

    LevelStart m_Level;
    GameObject m_PlayerObject;

    ProximityToPlayer Sensor(string level, string current)
    {
        m_PlayerObject = new GameObject("Player", typeof(BoxCollider2D));
        m_PlayerObject.layer = 8;
        m_Level = Make<LevelStart>("LevelStart", l =>
        {
            l.m_Player = m_PlayerObject;
            l.m_CurrentLevel = Room(current);
            l.m_Importer = new GameObject("Importer", typeof(LevelImporter)).GetComponent<LevelImporter>();
        });
        ProximityToPlayer sensor = Make<ProximityToPlayer>("Turret", p =>
        {
            p.m_Distance = 10f;
            p.m_UseLOS = true;
            // The player is on layer 8, which is in both masks, so it counts as a hit; the wall in
            // the next test is on layer 9, which is only in the cast mask, so it blocks line of
            // sight without being a hit.
            p.m_CastMask = (1 << 8) | (1 << 9);
            p.m_HitMask = 1 << 8;
            p.m_CheckFrequency = 0.1f;
            p.m_EnterEvent.AddListener(() => m_Heard.Add("enter"));
            p.m_ExitEvent.AddListener(() => m_Heard.Add("exit"));
            p.m_ResetEvent.AddListener(() => m_Heard.Add("reset"));
        }, typeof(TileData));
        sensor.GetComponent<TileData>().m_LevelRef = Room(level);
        sensor.TileSetup();
        return sensor;
    }

    void PlayerAt(float x)
    {
        m_PlayerObject.transform.position = new Vector3(x, 0f);
        Frames(3);
    }

    [Fact]
    public void ProximityFiresEnterExitAndReset()
    {
        // Turret at the origin, range 10. Wall at x=3 blocks the player at 6, so nothing fires.
        // Wall off gives enter. Wall on gives exit. At x=5 the player is still blocked. Wall off
        // with the player at 30 is out of range. Back at 5 gives enter, and a dead player gives
        // reset.
        Sensor("Cave", "Cave");
        GameObject wall = new GameObject("Wall", typeof(BoxCollider2D));
        wall.layer = 9;
        wall.transform.position = new Vector3(3f, 0f);
        PlayerAt(6f);
        wall.SetActive(false);
        PlayerAt(6f);
        wall.SetActive(true);
        PlayerAt(6f);
        PlayerAt(5f);
        wall.SetActive(false);
        PlayerAt(30f);
        PlayerAt(5f);
        m_Level.IsPlayerDead = true;
        PlayerAt(5f);
        Assert.Equal(new[] { "enter", "exit", "enter", "reset" }, m_Heard);
    }

    [Fact]
    public void ProximityOnlyForThePlayersLevelOrInTestModeAndWhileItCanFire()
    {
        // Sensor room Cave differs from current room Forest, so nothing fires until test mode is
        // on and CanFireEnter is true; turning test mode off while the player is in range gives
        // reset.
        ProximityToPlayer sensor = Sensor("Cave", "Forest");
        PlayerAt(5f);
        Assert.Empty(m_Heard);
        m_Level.Importer.m_TestMode = true;
        sensor.CanFireEnter = false;
        PlayerAt(5f);
        Assert.Empty(m_Heard);
        sensor.CanFireEnter = true;
        PlayerAt(5f);
        Assert.Equal(new[] { "enter" }, m_Heard);
        m_Level.Importer.m_TestMode = false;
        PlayerAt(5f);
        Assert.Equal(new[] { "enter", "reset" }, m_Heard);
    }

    [Fact]
    public void SecretSoundPlaysOnceARoom()
    {
        // Both triggers point at the same room, so three TriggerSound calls are expected to print
        // one sound line and record the room once.
        Make<LevelStart>("LevelStart");
        Make<SoundManager>("Sound", s => s.m_Clips = new List<AudioClip> { new AudioClip { name = "Secret_revealed" } });
        Transform room = Room("Secret 1");
        SecretSoundTrigger[] triggers = { Make<SecretSoundTrigger>("A", null, typeof(TileData)), Make<SecretSoundTrigger>("B", null, typeof(TileData)) };
        foreach (SecretSoundTrigger t in triggers) t.GetComponent<TileData>().m_LevelRef = room;

        string played = Console(() => { triggers[0].TriggerSound(); triggers[1].TriggerSound(); triggers[0].TriggerSound(); });
        Assert.Equal("[sound] Secret_revealed volume 0.8 pitch 1" + Environment.NewLine, played);
        Assert.Equal(new[] { "Secret 1" }, Singleton<LevelStart>.Instance.m_SecretRoomsEntered);
    }

    [Fact]
    public void SpikeShinesThroughItsFramesAndAnimsAreFoundByName()
    {
        // With a 0.1 s frame time, one 0.1 s step shows frames[1], and five more steps end on
        // frames[2].
        Sprite[] frames = { new Sprite(), new Sprite(), new Sprite() };
        Anim shine = new Anim { name = "Shine", m_Frames = frames, m_FrameTime = 0.1f };
        Spike spike = Make<Spike>("Spike", s => s.m_Anim = s.gameObject.AddComponent<AnimUpdater>(), typeof(SpriteRenderer));
        spike.m_Anim.m_Anim = shine;
        SpriteRenderer renderer = spike.GetComponent<SpriteRenderer>();
        spike.Shine();
        Assert.Same(frames[0], renderer.sprite);
        Frames(1, 0.1f);
        Assert.Same(frames[1], renderer.sprite);
        Frames(5, 0.1f);
        Assert.Same(frames[2], renderer.sprite);

        // Two anims share the name Shine, and the lookup is expected to return the second one; an
        // unknown name returns null and logs a red-tagged message.
        var assets = new MiscAssets { m_Anims = new List<Anim> { new Anim { name = "Shine" }, shine } };
        Assert.Same(shine, assets.GetAnim("Shine"));
        Assert.Null(assets.GetAnim("Blink"));
        Assert.Contains("<color=red>REQUESTED NON-EXISTING ANIM: Blink", Console(() => assets.GetAnim("Blink")));
    }
}
