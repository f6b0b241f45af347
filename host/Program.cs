using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the Unity player's part: registers the two scenes, loads the menu and runs frames from the
/// lines of standard input, printing the screen after each line.
/// </summary>
public static class Program
{
    static float mouseX, mouseY;

    public static void Main()
    {
        Start();
        Console.WriteLine(Screen());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Do(line);
            Console.WriteLine("> " + line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>Makes the data assets, registers the scenes and loads the menu.</summary>
    public static void Start()
    {
        Assets.Create();
        Engine.RegisterScene(0, MenuScene.Build);
        Engine.RegisterScene(1, GameScene.Build);
        Engine.LoadScene(0);
    }

    /// <summary>One input line: "N [key ...]", "mouse DX DY", "click NAME" or "slide NAME VALUE".</summary>
    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "mouse":
                mouseX += float.Parse(words[1], CultureInfo.InvariantCulture);
                mouseY += float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "click":
                Visible<Button>(rest)?.onClick.Invoke();
                Run(1);
                break;
            case "slide":
                var slider = Visible<Slider>(string.Join(" ", words.Skip(1).SkipLast(1)));
                if (slider) slider.value = float.Parse(words[^1], CultureInfo.InvariantCulture);
                Run(1);
                break;
            default:
                Run(int.Parse(words[0]), words.Skip(1).Select(k => k.Replace('_', ' ')).ToArray());
                break;
        }
    }

    /// <summary>Runs frames holding these keys; a pending mouse move goes into the first.</summary>
    public static void Run(int frames, params string[] keys)
    {
        for (int i = 0; i < frames && !Engine.quit; i++)
        {
            Engine.Frame(keys, mouseX, mouseY);
            mouseX = mouseY = 0;
        }
    }

    static T Visible<T>(string name) where T : Behaviour =>
        Engine.Objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null && c.enabled);

    static string V(Vector3 v) => v.ToString();

    public static string Screen()
    {
        var s = new StringBuilder();
        s.AppendLine($"time {Time.time:F2}");
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player) s.AppendLine($"player {V(player.transform.position)} looking {V(Camera.main.transform.forward)}");
        var enemy = GameObject.FindGameObjectWithTag("Enemy");
        if (enemy)
        {
            var r = enemy.GetComponent<Renderer>();
            s.AppendLine($"enemy {V(enemy.transform.position)} HP {enemy.GetComponent<EnemyHealthManager>().EState.HP:F1} materials {string.Join(", ", r.materials.Select(m => m.name + " " + m.color))}");
        }
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var image = o.GetComponent<Image>();
            var slider = o.GetComponent<Slider>();
            var raw = o.GetComponent<RawImage>();
            if (text && text.enabled) s.AppendLine($"text {o.name}: {text.text}");
            if (image && image.enabled) s.AppendLine($"image {o.name} {image.fillAmount:F2}{(image.sprite ? " " + image.sprite.name : "")}");
            if (raw && raw.enabled) s.AppendLine($"image {o.name} {raw.rectTransform.size.x:F0}x{raw.rectTransform.size.y:F0}");
            if (o.GetComponent<Button>() is Button b && b.enabled) s.AppendLine($"button {o.name}");
            if (slider && slider.enabled) s.AppendLine($"slider {o.name} {slider.value:F1}");
        }
        return s.ToString().TrimEnd();
    }
}
