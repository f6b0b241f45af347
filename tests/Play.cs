/*
 * Shared harness for every test class. Each Menu call points the save location at a new temporary
 * folder, seeds Random with 0 and clears the quit flag before starting the program. Scene objects
 * are then found by name through Engine.Objects. Tests run one at a time because they share the
 * static Program, Engine and Assets state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the program as the host does, in a fresh save folder, and runs frames and clicks through it.</summary>
static class Play
{
    /// <summary>
    /// The folder from the latest Menu call. SaveTests reads the slot files from here, and
    /// Program.Start alone keeps it.
    /// </summary>
    public static string Folder;

    public static void Menu()
    {
        Folder = Directory.CreateTempSubdirectory().FullName;
        Application.persistentDataPath = Folder;
        UnityEngine.Random.InitState(0);
        Engine.quit = false;
        Program.Start();
    }

    public static void NewGame(bool started = true)
    {
        Menu();
        Program.Do("click New Game");
        // The single frame with "f" dismisses the start message (see StartTests). Passing started
        // false leaves the message up.
        if (started) Run(1, "f");
    }

    public static void Run(int frames, params string[] keys) => Program.Run(frames, keys);
    public static void Do(params string[] lines) { foreach (var l in lines) Program.Do(l); }
    /// <summary>
    /// Returns the first object with the name, active or not, and First throws if there is none.
    /// Shown instead requires the object to be active in the hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);
    public static bool Shown(string name) => Engine.Objects.Any(o => o.name == name && o.activeInHierarchy);
    public static T Get<T>() where T : Component => Engine.Objects.Select(o => o.GetComponent<T>()).First(c => c != null);
    public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
}
