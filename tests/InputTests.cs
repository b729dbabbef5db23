using Rewired;
using UnityEngine;
using Xunit;
using Move = PlayerInput.INPUTMOVEMENT;

public class InputTests : Scene
{
    readonly Player m_Player = ReInput.players.GetPlayer(0);
    readonly LevelStart m_Level;

    public InputTests()
    {
        new GameObject("Main Camera", typeof(Camera));
        m_Level = Make<LevelStart>("Level");
    }

    PlayerInput Player(PlayerInput.INPUTMODE mode)
    {
        return Make<PlayerInput>("Player", p => p.m_InputMode = mode);
    }

    /// <summary>
    /// Both axes are set on every call, so a call with only h clears an earlier vertical value. The
    /// state is read after one frame.
    /// </summary>
    Move Keys(PlayerInput input, float h, float v = 0f)
    {
        m_Player.SetAxis("Horizontal", h);
        m_Player.SetAxis("Vertical", v);
        Frames(1);
        return input.InputState;
    }

    /// <summary>
    /// Screen defaults to 1280 by 720, so y 360 is mid-height and x 640 is viewport x 0.5. Each
    /// press or release takes its own frame, since SetMouseButton derives down and up from the last
    /// held state.
    /// </summary>
    static void Mouse(bool held, float x)
    {
        Input.mousePosition = new Vector3(x, 360f);
        Input.SetMouseButton(held);
        Frames(1);
    }

    static Touch Finger(int id, float x, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = new Vector2(x, 360f), phase = phase };
    }

    [Fact]
    public void KeysGiveMovesActionsAndPause()
    {
        PlayerInput input = Player(PlayerInput.INPUTMODE.KEYBOARD);
        Assert.Equal(Move.RIGHT, Keys(input, 1f));
        Assert.Equal(Move.NONE, Keys(input, 0f, 1f));
        Assert.Equal(Move.LEFT, Keys(input, -1f));
        Assert.Equal(Move.DOWN, Keys(input, 0f, -1f));
        Assert.Equal(Move.NONE, Keys(input, 0f));

        int presses = BombCount.Presses;
        m_Player.Press("Action");
        Frames(1);
        Assert.True(input.Action);
        Assert.Equal(presses + 1, BombCount.Presses);

        m_Player.Press("Escape");
        Frames(1);
        Assert.True(m_Level.IsPaused);
        // While paused, movement is expected to read NONE. The PausePressed broadcast is expected
        // to unpause.
        Assert.Equal(Move.NONE, Keys(input, 1f));
        Messenger.Broadcast("PausePressed");
        Assert.Equal(Move.RIGHT, Keys(input, 1f));
    }

    [Fact]
    public void TapsAndDragsInSimulatedTouch()
    {
        PlayerInput input = Player(PlayerInput.INPUTMODE.SIMULATED_TOUCH);
        Mouse(true, 640f);
        Mouse(false, 640f);
        Assert.True(input.Action);

        Mouse(true, 640f);
        // 700 / 1280 is about 0.547 against 0.5 at the press, a drag right. Below, 580 gives about
        // 0.453, a drag left.
        Mouse(true, 700f);
        Assert.Equal(Move.RIGHT, input.InputState);
        Mouse(false, 700f);
        Assert.False(input.Action);
        Mouse(true, 640f);
        Mouse(true, 580f);
        Assert.Equal(Move.LEFT, input.InputState);
    }

    [Fact]
    public void OfTwoTouchesTheFurtherRightStickWins()
    {
        PlayerInput input = Player(PlayerInput.INPUTMODE.TOUCH);
        Input.touches = new[] { Finger(0, 640f, TouchPhase.Began) };
        Frames(1);
        Input.touches = new[] { Finger(0, 640f, TouchPhase.Stationary), Finger(1, 200f, TouchPhase.Began) };
        Frames(1);
        // Finger 0 ends further right (700 against 100), and its rightward drag wins.
        Input.touches = new[] { Finger(0, 700f, TouchPhase.Moved), Finger(1, 100f, TouchPhase.Moved) };
        Frames(1);
        Assert.Equal(Move.RIGHT, input.InputState);
        // Finger 0 drops out of the list with no Ended phase. The state must still fall back to
        // NONE once no touches remain.
        Input.touches = new[] { Finger(1, 100f, TouchPhase.Ended) };
        Frames(1);
        Input.touches = new Touch[0];
        Frames(1);
        Assert.Equal(Move.NONE, input.InputState);
    }

    [Fact]
    public void MultistickIsAButtonUntilItLeavesTheDeadZone()
    {
        var a = new Multistick();
        var b = new Multistick();
        a.Down(new Vector2(0.5f, 0.5f), 0);
        // A move of 0.02 from the press point stays a button. The 0.1 move below makes it a stick.
        a.Update(new Vector2(0.52f, 0.5f));
        Assert.Equal(Multistick.State.BUTTON, a.state);
        Assert.Null(Multistick.WhichStick(a, b));
        Assert.Same(a, Multistick.WhichButton(a, b));

        a.Update(new Vector2(0.6f, 0.5f));
        Assert.True(a.right && a.state == Multistick.State.STICK);
        b.Down(new Vector2(0.5f, 0.5f), 1);
        // b moves as far as a did and reads left, yet stays BUTTON while a is the stick.
        b.Update(new Vector2(0.4f, 0.5f));
        Assert.True(b.left);
        Assert.Same(a, Multistick.WhichStick(a, b));
        Assert.Equal(Multistick.State.BUTTON, b.state);
        // 0.53 is still right of the press point at 0.5, yet reads left. The direction follows the
        // move from 0.6, not the press point.
        a.Update(new Vector2(0.53f, 0.5f));
        Assert.True(a.left && !a.right);
        a.Up();
        Assert.False(a.InUse);
    }

    [Fact]
    public void InputOffToggledAndBack()
    {
        PlayerInput input = Player(PlayerInput.INPUTMODE.KEYBOARD);
        Keys(input, 1f);
        input.SetInput(false);
        Assert.Equal(Move.NONE, Keys(input, 1f));
        input.SetInput(true);
        Assert.Equal(Move.RIGHT, Keys(input, 1f));
        input.ToggleInput();
        Assert.Equal(Move.NONE, Keys(input, -1f));
        input.ToggleInput();
        Assert.Equal(Move.LEFT, Keys(input, -1f));
        input.SetMode(PlayerInput.INPUTMODE.NONE);
        input.ResetInputMode();
        Assert.Equal(Move.NONE, Keys(input, -1f));
    }

    [Fact]
    public void CpuMovesUntilHaltedAfterTheKeyIsReleased()
    {
        PlayerInput input = Player(PlayerInput.INPUTMODE.KEYBOARD);
        input.CPUMoveRight();
        // The CPU move is expected to override the held left key.
        Assert.Equal(Move.RIGHT, Keys(input, -1f));
        input.HaltMoveState();
        // Halting is expected to wait until a RightArrow key-up has been seen in a frame.
        Assert.Equal(Move.RIGHT, input.InputState);
        Input.ReleaseKey(KeyCode.RightArrow);
        Frames(1);
        input.HaltMoveState();
        Assert.Equal(Move.NONE, input.InputState);
        input.CPUMoveLeft();
        input.CPUStop();
        Assert.Equal(Move.NONE, Keys(input, 1f));
        input.ResetInputMode();
        Assert.Equal(Move.RIGHT, Keys(input, 1f));
    }
}
