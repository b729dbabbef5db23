// Stand-in for Rewired's input system: ReInput.players.GetPlayer(id) gives that id's Player, whose
// axes and buttons the host sets (the pad or keys). A pressed button is down for one frame.
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerHelper players = new PlayerHelper();

        /// <summary>Presses last one frame; a host that begins again lets go of the axes too.</summary>
        internal static void EndFrame(bool releaseAxes)
        {
            foreach (Player p in players.m_Players.Values)
            {
                p.m_Pressed.Clear();
                if (releaseAxes) p.m_Axes.Clear();
            }
        }
    }

    public sealed class PlayerHelper
    {
        internal readonly Dictionary<int, Player> m_Players = new Dictionary<int, Player>();

        public Player GetPlayer(int playerId)
        {
            if (!m_Players.ContainsKey(playerId)) m_Players[playerId] = new Player();
            return m_Players[playerId];
        }
    }

    public sealed class Player
    {
        internal readonly Dictionary<string, float> m_Axes = new Dictionary<string, float>();
        internal readonly HashSet<string> m_Pressed = new HashSet<string>();

        public float GetAxisRaw(string actionName)
        {
            return m_Axes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        public bool GetButtonDown(string actionName)
        {
            return m_Pressed.Contains(actionName);
        }

        /// <summary>Host side: where the stick or keys hold this axis, until set again.</summary>
        public void SetAxis(string actionName, float value)
        {
            m_Axes[actionName] = value;
        }

        /// <summary>Host side: the button goes down in the coming frame.</summary>
        public void Press(string actionName)
        {
            m_Pressed.Add(actionName);
        }
    }
}
