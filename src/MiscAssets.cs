/*
 * A ScriptableObject that holds resolution options and a list of Anim assets, and looks up Anims
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;
using StandaloneScreen;

public class MiscAssets : ScriptableObject
{
    public bool initialised = false;
    public List<ResolutionOption> m_ResolutionOptions;
    public Dictionary<string, Anim> ANIM_LOOKUP;
    public List<Anim> m_Anims;

    public Anim GetAnim(string name)
    {
        // While initialised is false, the dictionary is rebuilt from m_Anims on every call. If two
        // Anims share a name, the later one in the list wins.
        if (!initialised)
        {
            ANIM_LOOKUP = new Dictionary<string, Anim>();
            foreach (Anim a in m_Anims)
            {
                ANIM_LOOKUP[a.name] = a;
            }
        }

        // For an unknown name, a red log line is written and null is returned, so callers must
        // handle null.
        if (ANIM_LOOKUP.ContainsKey(name))
        {
            return ANIM_LOOKUP[name];
        }
        else
        {
            Debug.Log("<color=red>REQUESTED NON-EXISTING ANIM: " + name + "</color=red>");
            return null;
        }
    }
}
