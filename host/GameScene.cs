using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Assets;

/// <summary>
/// Build index 1: the oasis, as the Unity scene lays it out. Everything stands on the ground at y 0
/// (colliders are raised by their centres) inside borders at 50 either way; the player starts at the origin facing +z, the enemy at
/// (0, 0, 25), the player's rubble sites in a row at x -10, the enemy's at z 35, and the pickups on
/// rays from the origin behind and to the right of the player.
/// </summary>
public static class GameScene
{
    public static void Build()
    {
        // Ground and the oasis borders
        Box(Obj("Ground"), new Vector3(0, -0.5f, 0), new Vector3(400, 1, 400));
        var borders = new[] { ("North", new Vector3(0, 2, 125), new Vector3(400, 4, 150)), ("South", new Vector3(0, 2, -125), new Vector3(400, 4, 150)),
                              ("East", new Vector3(125, 2, 0), new Vector3(150, 4, 400)), ("West", new Vector3(-125, 2, 0), new Vector3(150, 4, 400)) }
            .Select(b => { var go = Obj("Border " + b.Item1); go.tag = "Trigger"; return (Collider)Box(go, b.Item2, b.Item3, true); }).ToArray();

        // Canvases
        var mainUI = Ui("Main Canvas", null).AddComponent<Canvas>();
        var pauseUI = Ui("Pause Canvas", null, false).AddComponent<Canvas>();
        var endUI = Ui("End Canvas", null, false).AddComponent<Canvas>();
        var winUI = Ui("Win Canvas", null, false).AddComponent<Canvas>();
        var crosshair = Ui("Crosshair", mainUI.transform).AddComponent<RawImage>();
        crosshair.rectTransform.size = new Vector2(50, 50);

        var quitGame = Obj("QuitGame").AddComponent<QuitGame>();
        quitGame.PState = PState; quitGame.mainUI = mainUI; quitGame.pauseMenu = pauseUI; quitGame.endMenu = endUI; quitGame.winMenu = winUI;
        quitGame.backgroundSource = Obj("Background").AddComponent<AudioSource>();
        quitGame.endClip = new AudioClip("End", 5);

        // Player
        var player = Obj("Player");
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        Box(player, new Vector3(0, 1, 0), new Vector3(0.8f, 2, 0.8f));
        player.AddComponent<NavMeshObstacle>();
        player.AddComponent<Animator>().clips.Add(new AnimationClip("Thrust", 0.5f, (0.3f, "StrikeEvent"), (0.8f, "EndStrikeEvent")));
        var steps = new[] { new AudioClip("Step 1", 0.3f), new AudioClip("Step 2", 0.3f) };
        var grunts = new[] { new AudioClip("Grunt 1", 0.5f), new AudioClip("Grunt 2", 0.5f) };
        var stepSource = player.AddComponent<AudioSource>();
        var breathSource = player.AddComponent<AudioSource>();
        breathSource.clip = new AudioClip("Breath", 3); breathSource.loop = true; breathSource.Play();
        var gruntSource = player.AddComponent<AudioSource>();
        var stamina = player.AddComponent<PlayerStaminaManager>();
        stamina.PData = PData; stamina.PState = PState;
        var movement = player.AddComponent<PlayerMovement>();
        movement.PData = PData; movement.PState = PState; movement.footstepsGrass = steps; movement.stepSource = stepSource; movement.breathSource = breathSource;
        var health = player.AddComponent<PlayerHealthManager>();
        health.PState = PState; health.grunts = grunts; health.gruntSource = gruntSource; health.QGame = quitGame;
        var inventory = player.AddComponent<InventoryManager>();
        inventory.PState = PState; inventory.PSData = PShrineData;
        var oasis = player.AddComponent<PlayerLeavesOasis>();
        oasis.PState = PState; oasis.QGame = quitGame;
        oasis.borderNorth = borders[0]; oasis.borderSouth = borders[1]; oasis.borderEast = borders[2]; oasis.borderWest = borders[3];

        var cam = Obj("Main Camera", new Vector3(0, 1.6f, 0), player.transform);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var look = cam.AddComponent<PlayerLook>();
        look.PData = PData; look.PState = PState;
        Set(look, "mouseSensitivity", PData.mouseSensitivity);
        Set(look, "playerBody", player.transform);
        var interact = cam.AddComponent<Interact>();
        interact.PShrineData = PShrineData; interact.PState = PState; interact.IManager = inventory;

        var bob = Obj("Spear Bob Point", new Vector3(0.3f, -0.3f, 0.3f), cam.transform);
        var animatePoint = Obj("Javelin Animate Point", Vector3.zero, bob.transform);
        var javelinPrefab = Javelin(null, false);
        var throwing = player.AddComponent<PlayerJavelinThrow>();
        throwing.PData = PData; throwing.PState = PState; throwing.staminaManager = stamina;
        throwing.spearBobPoint = bob;
        throwing.javelinAnimatePoint = animatePoint;
        throwing.spawnPoint = Obj("Spawn Point", Vector3.zero, bob.transform);
        throwing.javelinMaxPoint = Obj("Javelin Max Point", new Vector3(0, 0, -0.5f), bob.transform);
        throwing.thrustMaxPoint = Obj("Thrust Max Point", new Vector3(0, 0, 0.5f), bob.transform);
        throwing.javelin = Javelin(animatePoint.transform, true);
        throwing.prefab = javelinPrefab;
        throwing.playerCamera = cam;
        throwing.crosshair = crosshair;
        throwing.grunts = grunts; throwing.gruntSource = gruntSource;

        Obj("PlayerLookManager").AddComponent<PlayerLookManager>();

        // Pickups: four of each kind, 1.5 apart on a ray from the origin, the kinds 30 degrees apart.
        var pickups = new System.Type[] { typeof(StickScript), typeof(RopeScript), typeof(CrystalScript), typeof(MushroomScript), typeof(FlowerScript), typeof(StatueScript), typeof(SkullScript) };
        for (int k = 0; k < pickups.Length; k++)
            for (int j = 0; j < 4; j++)
            {
                float angle = (60 + 30 * k) * Mathf.Deg2Rad, r = 3 + 1.5f * j;
                var go = Obj(pickups[k].Name.Replace("Script", "") + " " + (j + 1), new Vector3(Mathf.Sin(angle) * r, 0, Mathf.Cos(angle) * r));
                go.layer = LayerMask.NameToLayer("Interactable");
                Box(go, new Vector3(0, 1, 0), new Vector3(1, 2, 1), true);
                ((Item)go.AddComponent(pickups[k])).PState = PState;
            }

        // Shrine prefabs and their effects, the player's and the enemy's, in the order of ShrineData.
        foreach (var (data, side) in new[] { (PShrineData, "Player"), (EShrineData, "Enemy") })
            for (int k = 0; k < Kinds.Length; k++)
            {
                var go = Obj(Kinds[k] + " Shrine (" + side + ")", active: false);
                go.tag = "Shrine";
                Box(go, new Vector3(0, 2, 0), new Vector3(2, 4, 2));
                Obj("Cloth", new Vector3(0, 3, 0), go.transform).AddComponent<Renderer>();
                var shrine = (Shrine)go.AddComponent(new[] { typeof(CrystalShrine), typeof(StatueShrine), typeof(FlowerShrine), typeof(SkullShrine), typeof(MushroomShrine) }[k]);
                shrine.breakingDamage = 30;
                if (shrine is MushroomShrine mushroom)
                {
                    var area = Obj("Area", Vector3.zero, go.transform);
                    area.tag = "Trigger";
                    Box(area, new Vector3(0, 2, 0), new Vector3(10, 4, 10), true);
                    var effect = area.AddComponent<GeneralAreaEffectScript>();
                    effect.PState = PState; effect.EState = EState; effect.shrine = mushroom;
                }
                data.items[k].shrine = shrine;
                data.items[k].effect = Obj(Kinds[k] + " Effect (" + side + ")", active: false);
            }

        // Rubble sites and the shrine manager
        var manager = Obj("ShrineManager").AddComponent<ShrineManager>();
        manager.PShrineData = PShrineData; manager.EShrineData = EShrineData;
        manager.shrineIndexes = new[] { 13, 14, 15, 16, 17, 18, 19 };
        for (int i = 0; i < 26; i++)
        {
            var go = Obj("Rubble " + i, i < 13 ? new Vector3(-10, 0, -18 + 3 * i) : new Vector3(-18 + 3 * (i - 13), 0, 35));
            go.layer = LayerMask.NameToLayer("Interactable");
            Box(go, new Vector3(0, 2, 0), new Vector3(2, 4, 2));
            go.AddComponent<Animator>().clips.AddRange(new[] { new AnimationClip("Build", 3), new AnimationClip("Destroy", 3) });
            var rubble = go.AddComponent<Rubble>();
            rubble.index = i; rubble.EState = EState; rubble.PState = PState; rubble.GData = GData;
        }
        Obj("ShrineCounter").AddComponent<ShrineCounter>();

        // Enemy
        var enemy = Obj("Enemy", new Vector3(0, 0, 25));
        enemy.tag = "Enemy";
        var points = new[] { new Vector3(-10, 0, 20), new Vector3(10, 0, 20), new Vector3(10, 0, 30), new Vector3(-10, 0, 30) }
            .Select((p, i) => Obj("Walk Point " + i, p).transform).ToArray();
        var hidePoints = new[] { new Vector3(-30, 0, 42), new Vector3(30, 0, 42), new Vector3(0, 0, 45) }
            .Select((p, i) => Obj("Hide Point " + i, p).transform).ToArray();
        var materials = new[] { "Calm", "Alerted", "Enraged", "Furious", "Skin" }.Select(n => new Material(n)).ToArray();
        var renderer = enemy.AddComponent<Renderer>();
        renderer.materials = new[] { materials[4], materials[0] };
        enemy.AddComponent<Rigidbody>().isKinematic = true;
        Box(enemy, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2));
        var agent = enemy.AddComponent<NavMeshAgent>();
        agent.speed = 2.5f; agent.stoppingDistance = 2;
        enemy.AddComponent<Animator>().clips.AddRange(new[] {
            new AnimationClip("Attack", 1, (0.9f, "AttackEnd"), (0.9f, "ShrineAttackEnd")),
            new AnimationClip("Roar", 2, (1f, "RoarEnd")), new AnimationClip("Dead", 3) });
        var roarSource = enemy.AddComponent<AudioSource>();
        roarSource.clip = new AudioClip("Roar", 2);
        var ai = enemy.AddComponent<AI>();
        ai.enemyState = EState; ai.material = materials; ai.rend = renderer; ai.QGame = quitGame;
        var enemyHealth = enemy.AddComponent<EnemyHealthManager>();
        enemyHealth.player = player.transform; enemyHealth.EState = EState;
        enemy.AddComponent<EnemyComponent>().EHManager = enemyHealth;
        var walk = enemy.AddComponent<WalkingScript>();
        Set(walk, "enemy", enemy.transform); Set(walk, "point", points);
        var run = enemy.AddComponent<RunAway>();
        run.player = player; run.enabled = false;
        var hide = enemy.AddComponent<Hide>();
        Set(hide, "enemy", enemy.transform); Set(hide, "point", hidePoints); hide.enabled = false;
        var attack = enemy.AddComponent<Attack>();
        Set(attack, "player", player.transform); Set(attack, "enemy", enemy.transform);
        attack.roarSource = roarSource; attack.enabled = false;
        var build = enemy.AddComponent<BuildShrine>();
        build.shrineData = EShrineData; build.enabled = false;
        enemy.AddComponent<BreakShrine>().enabled = false;
        var zone = Obj("EnemyTrigger", Vector3.zero, enemy.transform);
        zone.tag = "Trigger";
        Box(zone, new Vector3(0, 2, 0), new Vector3(24, 4, 24), true);
        var trigger = zone.AddComponent<EnemyTrigger>();
        Set(trigger, "Player", player); Set(trigger, "Enemy", enemy); Set(trigger, "timer", 5f); trigger.rayLength = 12;

        // The main canvas: bars, counts, the radial menu, the crosshair, the start message and the timer
        var gui = mainUI.gameObject.AddComponent<GUIController>();
        gui.PData = PData; gui.PState = PState;
        gui.HPbar = Ui("HP Bar", mainUI.transform).AddComponent<Image>();
        gui.StaminaBar = Ui("Stamina Bar", mainUI.transform).AddComponent<Image>();
        gui.stickCount = Label("Sticks", mainUI.transform); gui.ropeCount = Label("Ropes", mainUI.transform);
        gui.crystalCount = Label("Crystals", mainUI.transform); gui.mushroomCount = Label("Mushrooms", mainUI.transform);
        gui.flowerCount = Label("Flowers", mainUI.transform); gui.statueCount = Label("Statues", mainUI.transform);
        gui.skullCount = Label("Skulls", mainUI.transform);
        gui.PCrystal = Label("Player Crystal Shrines", mainUI.transform); gui.PFlower = Label("Player Flower Shrines", mainUI.transform);
        gui.PMushroom = Label("Player Mushroom Shrines", mainUI.transform); gui.PSkull = Label("Player Skull Shrines", mainUI.transform);
        gui.PStatue = Label("Player Statue Shrines", mainUI.transform);
        gui.ECrystal = Label("Enemy Crystal Shrines", mainUI.transform); gui.EFlower = Label("Enemy Flower Shrines", mainUI.transform);
        gui.EMushroom = Label("Enemy Mushroom Shrines", mainUI.transform); gui.ESkull = Label("Enemy Skull Shrines", mainUI.transform);
        gui.EStatue = Label("Enemy Statue Shrines", mainUI.transform);

        var buttonPrefab = Ui("Radial Button", null, false);
        buttonPrefab.AddComponent<RadialButton>().image = buttonPrefab.AddComponent<Image>();
        var menuPrefab = Ui("Radial Menu", null, false);
        var menu = menuPrefab.AddComponent<RadialMenu>();
        menu.buttonPrefab = buttonPrefab.GetComponent<RadialButton>();
        menu.buttonOffset = 100;
        menu.background = menuPrefab.AddComponent<Image>();
        menu.centerItem = new MenuItem { id = "Cancel", defaultSprite = new Sprite("Cancel"), selectedSprite = new Sprite("Cancel Selected") };
        RectTransform Recipe(int k) => (RectTransform)Label(Kinds[k] + " Recipe", menuPrefab.transform, Kinds[k] + ": " + string.Join(", ",
            typeof(MenuItem.Price).GetFields().Where(f => (int)f.GetValue(PShrineData.items[k].price) > 0).Select(f => f.GetValue(PShrineData.items[k].price) + " " + f.Name.Replace("staute", "statue"))), false).transform;
        menu.crystalRecipe = Recipe(0); menu.statueRecipe = Recipe(1); menu.flowerRecipe = Recipe(2); menu.skullRecipe = Recipe(3); menu.mushroomRecipe = Recipe(4);
        gui.menuPrefab = menu;

        var light = Obj("Directional Light");
        var timer = light.AddComponent<Timer>();
        timer.timerText = Label("Timer", mainUI.transform);
        timer.GData = GData; timer.QGame = quitGame;
        var cycle = light.AddComponent<DayNightCycle>();
        cycle.dirLight = light; cycle.GData = GData;

        var message = mainUI.gameObject.AddComponent<StartMessage>();
        message.timer = timer;
        message.startMessage = (RectTransform)Label("StartMessage", mainUI.transform, "Press F to start").transform;
        message.crosshair = crosshair.rectTransform;

        // Pause menu, end and win canvases
        var pause = Obj("PauseMenu").AddComponent<PauseMenu>();
        pause.mainUI = mainUI; pause.pauseUI = pauseUI; pause.PState = PState; pause.EState = EState;
        pause.player = player; pause.mCamera = cam; pause.dirLight = light; pause.enemy = enemy;
        var mainPanel = Ui("Main Panel", pauseUI.transform);
        var savePanel = Ui("Save Panel", pauseUI.transform, false);
        pause.mainPanel = (RectTransform)mainPanel.transform;
        pause.savePanel = (RectTransform)savePanel.transform;
        pause.settPanel = (RectTransform)SettingsPanel(pauseUI.transform, mainPanel).transform;
        pause.controlPanel = (RectTransform)Ui("Control Panel", pauseUI.transform, false).transform;
        pause.shrinePanel = (RectTransform)Ui("Shrine Panel", pauseUI.transform, false).transform;
        Btn("Continue", mainPanel.transform, pause.Continue);
        Btn("Save", mainPanel.transform, () => { mainPanel.SetActive(false); savePanel.SetActive(true); pause.ReadSaves(); });
        Btn("Settings", mainPanel.transform, () => { mainPanel.SetActive(false); pause.settPanel.gameObject.SetActive(true); });
        Btn("Menu", mainPanel.transform, pause.GotoMenu);
        Btn("Quit", mainPanel.transform, pause.EndGame);
        pause.sav1 = Label("Save 1 Time", savePanel.transform);
        pause.sav2 = Label("Save 2 Time", savePanel.transform);
        pause.sav3 = Label("Save 3 Time", savePanel.transform);
        Btn("Save 1", savePanel.transform, () => pause.SaveGame(1));
        Btn("Save 2", savePanel.transform, () => pause.SaveGame(2));
        Btn("Save 3", savePanel.transform, () => pause.SaveGame(3));
        Btn("Back", savePanel.transform, () => { savePanel.SetActive(false); mainPanel.SetActive(true); });
        foreach (var (canvas, text) in new[] { (endUI, "Game Over"), (winUI, "You Win") })
        {
            Label(canvas.name.Replace("Canvas", "Text"), canvas.transform, text);
            Btn("Menu", canvas.transform, pause.GotoMenu);
            Btn("Quit", canvas.transform, pause.EndGame);
        }

        // Music
        var music = Obj("MusicManager").AddComponent<MusicManager>();
        music.musicSource = quitGame.musicSource = music.gameObject.AddComponent<AudioSource>();
        AudioClip[] Clips(string mood) => new[] { new AudioClip(mood + " 1", 60), new AudioClip(mood + " 2", 60) };
        music.calmMusic = Clips("Calm"); music.alertedMusic = Clips("Alerted"); music.enragedMusic = Clips("Enraged"); music.furiousMusic = Clips("Furious");
        music.enemyAI = ai; music.musicGain = 0.5f;

        // Last, so that its Start follows the Starts that reset the state assets and fill the shrine slots.
        var load = Obj("LoadGame").AddComponent<LoadGame>();
        load.PState = PState; load.EState = EState; load.player = player; load.mCamera = cam; load.dirLight = light; load.enemy = enemy;
    }

    static GameObject Javelin(Transform parent, bool active)
    {
        var go = Obj("Javelin", Vector3.zero, parent, active);
        go.tag = "Weapon";
        go.layer = LayerMask.NameToLayer("Weapon");
        var rb = go.AddComponent<Rigidbody>();
        rb.mass = 0.5f; rb.isKinematic = true;
        Box(go, new Vector3(0, 0, 0.9f), new Vector3(0.1f, 0.1f, 0.3f), true);
        var sphere = go.AddComponent<SphereCollider>();
        sphere.center = new Vector3(0, 0, 1.2f); sphere.radius = 0.5f; sphere.isTrigger = true; sphere.enabled = false;
        go.AddComponent<JavelinScript>().sphereCollider = sphere;
        return go;
    }
}
