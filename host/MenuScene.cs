using UnityEngine;
using static Assets;

/// <summary>Build index 0: the start menu, as the Unity scene lays it out.</summary>
public static class MenuScene
{
    public static void Build()
    {
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        var reset = Obj("ResetData").AddComponent<ResetData>();
        reset.PState = PState; reset.EState = EState;
        Obj("ImportSettings").AddComponent<ImportSettings>().mixer = Mixer;

        var canvas = Ui("Menu Canvas", null);
        canvas.AddComponent<Canvas>();
        var start = canvas.AddComponent<StartScene>();
        var main = Ui("Main Panel", canvas.transform);
        var load = Ui("Load Panel", canvas.transform, false);
        var settings = SettingsPanel(canvas.transform, main);

        Btn("New Game", main.transform, () => start.NewGame(1));
        Btn("Load", main.transform, () => { main.SetActive(false); load.SetActive(true); start.ReadSaves(); });
        Btn("Settings", main.transform, () => { main.SetActive(false); settings.SetActive(true); });
        var quit = Ui("Quit", main.transform).AddComponent<QuitButton>();
        quit.gameObject.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(quit.Quit);

        start.sav1 = Label("Save 1 Time", load.transform);
        start.sav2 = Label("Save 2 Time", load.transform);
        start.sav3 = Label("Save 3 Time", load.transform);
        Btn("Load 1", load.transform, () => start.LoadGame(1));
        Btn("Load 2", load.transform, () => start.LoadGame(2));
        Btn("Load 3", load.transform, () => start.LoadGame(3));
        Btn("Back", load.transform, () => { load.SetActive(false); main.SetActive(true); });
    }
}
