/*
 * Tracks one finger's touch as an on-screen control that is either a button or a horizontal stick.
 * Down starts it as a button, Update turns it into a stick once the horizontal drag passes
 * deadZone, and Up clears it. The static helpers choose between two such controls.
 */
using UnityEngine;

public class Multistick
{
    public enum State
    {
        NONE,
        BUTTON,
        STICK
    }

    public bool InUse
    {
        get
        {
            return state != State.NONE;
        }
    }

    public const int FINGER_OFF = -100;

    public State state;
    public Vector2 tapDown;
    public Vector2 tapPos;
    public float deadZone = 0.03f;
    /// <summary>
    /// FINGER_OFF marks the state where no finger is assigned.
    /// </summary>
    public int fingerID = FINGER_OFF;
    public bool right;
    public bool left;

    public void Down(Vector2 v, int fingerID)
    {
        tapDown = v;
        state = State.BUTTON;
        left = right = false;
        this.fingerID = fingerID;
    }

    public void Update(Vector2 v)
    {
        // tapPos is stored even when state is NONE; everything else needs a prior Down.
        tapPos = v;
        if (state == State.NONE)
            return;

        float diff = tapPos.x - tapDown.x;
        float mag = Mathf.Abs(diff);
        // The lip is just beyond the dead zone. Dragging further moves the anchor with the finger,
        // so reversing direction only needs a short move back.
        float lipSize = deadZone + 0.001f;

        if (mag > deadZone)
        {
            state = State.STICK;

            if (diff > 0f)
            {
                right = true;
                left = false;
                //can't tap to initially move, but follow finger.
                if (mag > lipSize)
                {
                    // For example, with deadZone 0.03, tapDown.x 0.5 and tapPos.x 0.6, the diff is
                    // 0.1, so the control becomes a right stick and tapDown.x moves to 0.569.
                    tapDown.x = tapPos.x - lipSize;
                }
            }
            else
            {
                left = true;
                right = false;
                //can't tap to initially move, but follow finger.
                if (mag > lipSize)
                {
                    tapDown.x = tapPos.x + lipSize;
                }
            }
        }
        else
        {
            // Inside the dead zone both directions clear, but state stays STICK; Update never sets
            // it back to BUTTON.
            left = right = false;
        }
    }

    public void Up()
    {
        state = State.NONE;
        left = right = false;
        // A later Down must supply the finger again.
        fingerID = FINGER_OFF;
    }

    //in the case the 2 sticks are used, we want to handle a merge, which gets messy.
    public static Multistick WhichStick(Multistick a, Multistick b)
    {
        // When both are sticks, the one dragged further right wins. The other is turned back into
        // a button, with its anchor reset to its current position. On a tie, b wins and a is
        // locked.
        if (a.state == State.STICK && b.state == State.STICK)
        {
            float diffX_A = a.tapPos.x - a.tapDown.x;
            float diffX_B = b.tapPos.x - b.tapDown.x;

            if (diffX_A > diffX_B)
            {
                //LOCK B
                b.state = State.BUTTON;
                b.tapDown = b.tapPos;

                return a;
            }
            else
            {
                //LOCK A
                a.state = State.BUTTON;
                a.tapDown = a.tapPos;

                return b;
            }
        }
        else if (a.state == State.STICK)
            return a;
        else if (b.state == State.STICK)
            return b;
        else
            return null;
    }

    public static Multistick WhichButton(Multistick a, Multistick b)
    {
        // If both are buttons, a is preferred.
        if (a.state == State.BUTTON)
        {
            return a;
        }
        else if (b.state == State.BUTTON)
        {
            return b;
        }
        else
            return null;
    }
}
