/*
 * Runs one menu screen. It listens on the global Messenger for events that enter it, leave it or
 * restore it, and on entry moves the camera or a content parent to the menu's spot. While control
 * is on, it turns Rewired axis and button input into selection moves, value changes and actions on
 * the items' IMenuOption components. Control starts a frame after entry or after the camera tween.
 * Exit turns it off and remembers the earlier state, so a later ReenableMenus can restore it.
 * Sounds and back navigation go out as Messenger broadcasts.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

    /// <summary>
    /// A broadcast of this name calls Enter; each name in m_ExitTags calls Exit.
    /// </summary>
    public string m_EnterTag = null;
    public string[] m_ExitTags = null;
    /// <summary>
    /// Broadcast on back when m_UsesBackButton is set; an empty string broadcasts nothing.
    /// </summary>
    public string m_EscapeEvent = null;

    [HideInInspector] public bool m_SaveOnExit = false;
    [HideInInspector] public bool m_Tween = false;
    [HideInInspector] public bool m_MoveCam = true;
    /// <summary>
    /// When false, Escape and Action2 do what Action does instead of going back.
    /// </summary>
    [HideInInspector] public bool m_UsesBackButton = true;
    /// <summary>
    /// Enter puts the camera at this x and y with z at -10, or, when m_MoveCam is off, moves
    /// m_MoveableParent by the negated position.
    /// </summary>
    [HideInInspector] public Vector2 m_CameraLocation = Vector3.zero;

    [HideInInspector] public Transform m_MoveableParent = null;

    /// <summary>
    /// List order is the navigation order: down moves to the next index and up to the previous, and
    /// both wrap around.
    /// </summary>
    [HideInInspector] public List<GameObject> m_Items = new List<GameObject>();
    [HideInInspector] public int m_DefaultIndex = 0;
    private int m_CurrentSelectionIndex;

    public GameObject m_Cursor;
    public float m_CursorDistance = 0.0f;

    /// <summary>
    /// A latch so a held stick moves only once; it clears only when both axes return within 0.01 of
    /// zero.
    /// </summary>
    private bool m_AxisUsed = false;
    private bool m_ControlActive = false;
    /// <summary>
    /// Stores the m_ControlActive value saved by Exit, which ReenableMenus puts back.
    /// </summary>
    private bool m_DeltaControl = false;

    // Input
    private Player m_Player;
    private int m_PlayerID = 0;

    //// ACTIONS THAT AFFECT THE MENU ////
    private void OnEnable() {
        Messenger.AddListener("DisableMenus", Exit);
        Messenger.AddListener("ReenableMenus", ReenableMenus);
        Messenger.AddListener(m_EnterTag, Enter);

        for (int i = 0; i < m_ExitTags.Length; i++) {
            Messenger.AddListener(m_ExitTags[i], Exit);
        }

        Messenger.AddListener("ExitFromLevelSelect", ExitFromLevelSelect);
    }

    private void OnDisable() {
        Messenger.RemoveListener("DisableMenus", Exit);
        Messenger.RemoveListener("ReenableMenus", ReenableMenus);
        Messenger.RemoveListener(m_EnterTag, Enter);

        for (int i = 0; i < m_ExitTags.Length; i++) {
            Messenger.RemoveListener(m_ExitTags[i], Exit);
        }

        Messenger.RemoveListener("ExitFromLevelSelect", ExitFromLevelSelect);
    }

    private void Awake() {
        m_Player = ReInput.players.GetPlayer(m_PlayerID);
        // Runs before any Enter, which indexes m_Items.
        PlatformActiveOn.RemoveUnsupported(m_Items);
    }

    public void Enter() {
        // Goes back to m_DefaultIndex on every entry and highlights it without the tick sound.
        m_CurrentSelectionIndex = m_DefaultIndex;
        m_AxisUsed = false;
        UpdateSelection(false);

        // Move camera
        if (m_MoveCam) {
            if (m_Tween) {
                Camera.main.transform
                    .DOMove(Utils.Vector2to3(m_CameraLocation) + Vector3.back * 10, 0.5f)
                    .SetEase(Ease.OutCubic)
                    .OnComplete(() => StartCoroutine(DelayedControl()));
            } else {
                Camera.main.transform.position = Utils.Vector2to3(m_CameraLocation) + Vector3.back * 10;
            }
        } else {
            m_MoveableParent.localPosition = -Utils.Vector2to3(m_CameraLocation) + Vector3.back * 10;
        }

        // Clears HasFired on each item's SendMessage component on every entry.
        for (int i = 0; i < m_Items.Count; i++) {
            if (m_Items[i].GetComponent<SendMessage>() != null) {
                m_Items[i].GetComponent<SendMessage>().HasFired = false;
            }
        }

        // With a tween, the OnComplete callback starts the control coroutine instead.
        if (!m_Tween) {
            StartCoroutine(DelayedControl());
        }
    }

    private IEnumerator DelayedControl() {
        // Yielding a plain value makes Unity resume on the next frame, so input is not acted on in
        // the frame of entry.
        yield return 1;
        m_ControlActive = true;
    }

    /// <summary>
    /// If Exit runs twice before ReenableMenus, the second call stores false, and reenabling then
    /// leaves control off.
    /// </summary>
    public void Exit() {
        if (m_SaveOnExit) {
            SaveManager.Save();
        }
        m_DeltaControl = m_ControlActive;
        m_ControlActive = false;
    }

    private void ReenableMenus() {
        m_ControlActive = m_DeltaControl;
    }

    private void ExitFromLevelSelect() {
        Exit();
    }

    //// CONTROL, INPUT RELATED ////

    void Update() {
        // The axes are read every frame but used only while control is active.
        float v = m_Player.GetAxisRaw("Vertical");
        float h = m_Player.GetAxisRaw("Horizontal");

        if (m_ControlActive) {

            if (v < -0.8F && !m_AxisUsed && m_Items.Count > 0) {
                m_AxisUsed = true;
                // With three items, index 2 wraps to 0.
                m_CurrentSelectionIndex = (m_CurrentSelectionIndex + 1) % m_Items.Count;
                UpdateSelection();
            }
            else if (v > 0.8F && !m_AxisUsed) {
                m_AxisUsed = true;
                m_CurrentSelectionIndex--;
                if (m_CurrentSelectionIndex < 0) {
                    m_CurrentSelectionIndex = m_Items.Count - 1;
                }
                UpdateSelection();
            }
            else if (h < -0.8F && !m_AxisUsed) {
                m_AxisUsed = true;
                UpdateValue(false);
            }
            else if (h > 0.8F && !m_AxisUsed) {
                m_AxisUsed = true;
                UpdateValue(true);
            }
            else if (Mathf.Abs(v) < 0.01F && Mathf.Abs(h) < 0.01F && m_AxisUsed) {
                m_AxisUsed = false;
            }

            bool doAction = false;

            if (m_Player.GetButtonDown("Action")) {
                doAction = true;
            }

            // The back path returns before any action runs in this frame.
            if (m_Player.GetButtonDown("Escape") || m_Player.GetButtonDown("Action2")) {
                if (m_UsesBackButton) {
                    Messenger<string>.Broadcast("PlaySound", "MenuNavBack");
                    Messenger.Broadcast("DeactivateLevelSelect", MessengerMode.DONT_REQUIRE_LISTENER);
                    if (m_EscapeEvent.Length > 0) {
                        Messenger.Broadcast(m_EscapeEvent);
                    }
                    return;
                } else {
                    doAction = true;
                }
            }

            if (doAction) {
                DoAction();
            }

        }
    }

    /// <summary>
    /// Tells each item with an IMenuOption whether it is the current one, then puts the cursor at x
    /// m_CursorDistance and the selected item's local y. The selected item needs a RectTransform
    /// even if it has no IMenuOption.
    /// </summary>
    private void UpdateSelection(bool play_sound = true) {

        if (m_Items.Count == 0) { return; }

        if (play_sound) {
            Messenger<string>.Broadcast("PlaySound", "MenuNavTick");
        }
        
        for (int i = 0; i < m_Items.Count; i++) {
            IMenuOption option = m_Items[i].GetComponent<IMenuOption>();
            if (option != null) {
                option.UpdateSelection(i == m_CurrentSelectionIndex);
            }
        }

        // Show cursor
        float target_height = m_Items[m_CurrentSelectionIndex].GetComponent<RectTransform>().localPosition.y;
        if (m_Cursor != null) {
            m_Cursor.GetComponent<RectTransform>().localPosition = new Vector3(m_CursorDistance, target_height);
        }
    }

    /// <summary>
    /// Passes right (true) or left (false) to the selected option's UpdateValue; items without an
    /// IMenuOption ignore it.
    /// </summary>
    private void UpdateValue(bool positive) {
        if (m_Items.Count == 0) { return; }
        IMenuOption option = m_Items[m_CurrentSelectionIndex].GetComponent<IMenuOption>();
        if (option != null) {
            option.UpdateValue(positive);
        }
    }

    /// <summary>
    /// Update calls this for Action, and for Escape and Action2 when m_UsesBackButton is off.
    /// </summary>
    public void DoAction() {
        if (m_Items.Count == 0) { return; }
        IMenuOption option = m_Items[m_CurrentSelectionIndex].GetComponent<IMenuOption>();
        option.DoAction();
    }

    /// <summary>
    /// Plays the same tick sound as UpdateSelection, through the same broadcast, for callers
    /// outside this class.
    /// </summary>
    public void MenuNavTickSound() {

        Messenger<string>.Broadcast("PlaySound", "MenuNavTick");

    }

    /// <summary>
    /// Plays the same back sound as the back path in Update.
    /// </summary>
    public void MenuNavBackSound() {

        Messenger<string>.Broadcast("PlaySound", "MenuNavBack");

    }

}
