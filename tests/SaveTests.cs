/*
 * Tests SaveManager: binary object files under persistentDataPath, key/value prefs that survive an
 * engine reset only once Save has run, and the SaveIcon that shows while saving. Progress is a
 * small serializable type used for round trips.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SaveTests : Scene
{
    [Serializable]
    public class Progress
    {
        public int m_Level;
        public List<string> m_Gems = new List<string>();
    }

    [Fact]
    public void ObjectsAndPrefsAreSavedAndReadBack()
    {
        // dataPath now lies under an ordinary file, so it can't be a directory; the save is still
        // expected to land in persistentDataPath.
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "Game"), "");
        Application.dataPath = Path.Combine(Application.persistentDataPath, "Game", "Data");
        var heard = new List<string>();
        Action started = () => heard.Add("SaveStarted"), complete = () => heard.Add("SaveComplete");
        Messenger.AddListener("SaveStarted", started);
        Messenger.AddListener("SaveComplete", complete);
        var saved = new Progress { m_Level = 3 };
        saved.m_Gems.Add("red");
        // SaveObject is expected to broadcast SaveStarted and then SaveComplete around the write.
        SaveManager.SaveObject(ref saved, "progress.bin");
        Messenger.RemoveListener("SaveStarted", started);
        Messenger.RemoveListener("SaveComplete", complete);
        Assert.Equal(new[] { "SaveStarted", "SaveComplete" }, heard);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "progress.bin")));

        Progress loaded = null;
        Assert.True(SaveManager.LoadObject(ref loaded, "progress.bin"));
        Assert.Equal(3, loaded.m_Level);
        Assert.Equal(new[] { "red" }, loaded.m_Gems);

        SaveManager.SetInt("Music", 7);
        SaveManager.SetString("Name", "Ada");
        SaveManager.Save();
        SaveManager.SetInt("Unsaved", 1);
        // Reset stands in for a restart: Music and Name were written by Save, while Unsaved was
        // set after it and is expected to be gone.
        EngineLoop.Reset();
        Assert.Equal(7, SaveManager.GetInt("Music"));
        Assert.Equal("Ada", SaveManager.GetString("Name"));
        Assert.False(SaveManager.HasKey("Unsaved"));
        SaveManager.ClearPrefs();
        Assert.False(SaveManager.HasKey("Music"));
    }

    [Fact]
    public void MissingAndEmptiedFilesAndNullObjects()
    {
        Progress kept = new Progress { m_Level = 9 };
        // A missing file returns false, and kept is left as it was.
        Assert.False(SaveManager.LoadObject(ref kept, "none.bin"));

        Progress nothing = null;
        // Saving a null object is expected to write no file.
        SaveManager.SaveObject(ref nothing, "null.bin");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "null.bin")));

        SaveManager.SaveObject(ref kept, "cleared.bin");
        // After ClearFile, LoadObject still returns true but leaves other unchanged at level 1.
        SaveManager.ClearFile("cleared.bin");
        Progress other = new Progress { m_Level = 1 };
        Assert.True(SaveManager.LoadObject(ref other, "cleared.bin"));
        Assert.Equal(1, other.m_Level);

        Version foreign = new Version(1, 2);
        SaveManager.SaveObject(ref foreign, "foreign.bin");
        // The file holds a Version, so reading it as Progress is expected to throw
        // SerializationException.
        Assert.Throws<SerializationException>(() => SaveManager.LoadObject(ref other, "foreign.bin"));
    }

    [Fact]
    public void SaveIconShowsFromStartUntilASecondAfterComplete()
    {
        // Save shows the icon at once; it is still shown after 19 frames (0.95 s) and hidden after
        // 21 frames (1.05 s), about one second after the save completes.
        Image icon = new GameObject("Icon", typeof(Image), typeof(SaveIcon)).GetComponent<Image>();
        icon.enabled = false;
        SaveManager.Save();
        Assert.True(icon.enabled);
        Frames(19);
        Assert.True(icon.enabled);
        Frames(2);
        Assert.False(icon.enabled);
    }
}
