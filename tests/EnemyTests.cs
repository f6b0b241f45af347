/*
 * Checks the enemy's moods, its behaviours (patrol, running away, hiding, building and breaking
 * shrines, attacking), death and the win screen, music, health and a HidingScript target, each on
 * a fresh game. Until polls a condition before each step and once more at the end. It therefore
 * fails only if the condition never holds within the given number of steps. Place moves the player
 * and runs one step so the move is seen. Step counts read at 50 per second.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

public class EnemyTests
{
    static EnemyState E => Assets.EState;
    static AI Ai => Get<AI>();
    static GameObject Enemy => Find("Enemy");
    static Vector3 Pos => Enemy.transform.position;
    static T On<T>() where T : Component => Enemy.GetComponent<T>();

    static bool Until(Func<bool> condition, int frames, params string[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            Run(1, keys);
        }
        return condition();
    }

    static void Place(Vector3 player) { Find("Player").transform.position = player; Run(1); }

    [Fact]
    public void MoodsFollowTheThresholdsAsWritten()
    {
        NewGame();
        // Health 80 is expected to give mood 1, Alerted; 50 gives Enraged, 10 gives mood 3,
        // Furious, and 0 gives Death, each shown in the second material's name.
        E.HP = 80;
        Run(2);
        Assert.Equal(1, Ai.currentState);
        Assert.IsType<AlertedState>(Ai.StateMachine.currentState);
        Assert.Equal("Alerted", On<Renderer>().materials[1].name);
        E.HP = 50;
        Run(2);
        Assert.IsType<EnragedState>(Ai.StateMachine.currentState);
        Assert.Equal("Enraged", On<Renderer>().materials[1].name);
        E.HP = 10;
        Run(2);
        Assert.Equal(3, Ai.currentState);
        Assert.IsType<FuriousState>(Ai.StateMachine.currentState);
        Assert.Equal("Furious", On<Renderer>().materials[1].name);
        E.HP = 0;
        Run(2);
        Assert.IsType<DeathState>(Ai.StateMachine.currentState);

        NewGame();
        E.HP = 0;
        Run(2);
        Assert.IsType<DeathState>(Ai.StateMachine.currentState);

        // Player shrines alone change the mood with health untouched: four give Alerted, six
        // Enraged.
        NewGame();
        ShrineCounter.playersShrinesCount = 4;
        Run(2);
        Assert.Equal(1, Ai.currentState);
        ShrineCounter.playersShrinesCount = 6;
        Run(2);
        Assert.IsType<EnragedState>(Ai.StateMachine.currentState);
    }

    [Fact]
    public void CalmPatrolsAndRunsFromTheNearPlayer()
    {
        NewGame();
        var agent = On<NavMeshAgent>();
        Assert.Equal(2.5f, agent.speed);
        Assert.Equal(new Vector3(-10, 0, 20), agent.destination);
        // Calm patrol first heads for (-10, 0, 20) and switches to (10, 0, 20) once within about
        // 2.1 of it.
        Assert.True(Until(() => agent.destination == new Vector3(10, 0, 20), 1000));
        Assert.True(Vector3.Distance(Pos, new Vector3(-10, 0, 20)) < 2.1f);

        Do("mouse 0 1000");
        Place(Pos + new Vector3(0, 0, -8));
        Run(2);
        Assert.True(Find("EnemyTrigger").GetComponent<EnemyTrigger>().isVisible);
        Assert.True(On<RunAway>().enabled && On<RunAway>().isRunning);
        Assert.Equal(10, agent.speed);
        var before = Vector3.Distance(Pos, Find("Player").transform.position);
        Run(10);
        Assert.True(Vector3.Distance(Pos, Find("Player").transform.position) > before);
        // Placing the player about 13.4 away diagonally, every step for 100 steps, is expected to
        // stop the running while RunAway stays enabled.
        for (int i = 0; i < 100; i++) Place(Pos + new Vector3(9.5f, 0, -9.5f));
        Assert.True(On<RunAway>().enabled && !On<RunAway>().isRunning);
        Assert.False(On<Animator>().GetBool("Run"));
        Place(new Vector3(0, 0, -30));
        // A far player lets patrol resume at speed 2.5.
        Assert.True(Until(() => On<WalkingScript>().enabled, 200));
        Run(2);
        Assert.Equal(2.5f, agent.speed);
    }

    [Fact]
    public void AlertedRunsHidesWalksAndRebuildsADestroyedShrine()
    {
        NewGame();
        ((Shrine)ShrineManager.Instance().getShribbles()[13]).OnDamage(100);
        Run(2);
        Assert.IsType<AlertedState>(Ai.StateMachine.currentState);
        // A one-point health loss after the shrine falls is expected to enable Hide.
        E.HP -= 1;
        Run(2);
        Assert.True(On<Hide>().enabled);
        Assert.True(Until(() => On<Hide>().isHiden, 1500));
        Assert.True(Until(() => On<WalkingScript>().enabled, 110));
        Assert.False(On<Hide>().enabled);

        Assert.True(Until(() => On<BuildShrine>().enabled, 750));
        Assert.True(Until(() => On<Animator>().GetBool("Roar"), 1500));
        int EnemyShrines() => ShrineManager.Instance().getShribbles().Count(s => s is Shrine && !s.isPlayers);
        int before = EnemyShrines();
        Assert.True(Until(() => On<BuildShrine>().isDone, 150));
        Run(1);
        Assert.Equal(before + 1, EnemyShrines());

        ((Shrine)ShrineManager.Instance().getShribbles()[14]).OnDamage(100);
        Run(2);
        Assert.Equal(before, EnemyShrines());
        Assert.True(Until(() => EnemyShrines() == before + 1, 1500));

        Run(1);
        // With every rubble deactivated there is nothing to rebuild, so BuildShrine must finish at
        // once and log no exception, as the unchanged Debug.exceptions count shows.
        foreach (var rubble in Engine.Objects.Where(o => o.GetComponent<Rubble>()).ToList()) rubble.SetActive(false);
        int exceptions = Debug.exceptions;
        On<BuildShrine>().enabled = true;
        Run(2);
        Assert.True(On<BuildShrine>().isDone);
        Assert.Equal(exceptions, Debug.exceptions);
    }

    [Fact]
    public void EnragedSwingsOnceAtATimeThenHides()
    {
        NewGame();
        Assets.PState.healthRegen = 0;
        E.HP = 50;
        Run(2);
        var animator = On<Animator>();
        Assert.True(Until(() => animator.GetBool("Attack"), 1500));
        Assert.True(On<Attack>().roarSource.isPlaying);
        Assert.True(Vector3.Distance(Pos, Find("Player").transform.position) < 2);
        Run(20);
        Assert.Equal("Attack", animator.currentClip);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.35f);
        Assert.True(Until(() => Assets.PState.HP < 100, 50));
        // One swing takes exactly 15 HP, and the enemy then switches from Attack to Hide.
        Assert.Equal(85, Assets.PState.HP);
        Run(2);
        Assert.True(On<Hide>().enabled);
        Assert.False(On<Attack>().enabled);

        Assets.PState.HP = 10;
        // 3000 steps give 60 seconds for repeated attacks to end the game.
        Assert.True(Until(() => Shown("End Canvas"), 3000));
    }

    [Fact]
    public void EnragedBreaksPlayerShrinesAndIsDoneAtOnceWithoutThem()
    {
        NewGame();
        E.HP = 50;
        Run(2);
        var breaker = On<BreakShrine>();
        Assert.True(Until(() => breaker.enabled, 3000));
        Run(2);
        Assert.False(breaker.enabled);

        var rubble = (Rubble)ShrineManager.Instance().getShribbles()[12];
        // Slot 12 is rebuilt as a player shrine and the player moved far away. Health is then
        // lowered a point at a time, at most 20 times, until BreakShrine enables.
        rubble.SetTypeOfShrine(Assets.PShrineData.items[0].shrine, 1, Assets.PShrineData.clothMaterial, Assets.PShrineData.items[0].effect, true);
        rubble.BuildShrine();
        Place(new Vector3(40, 0, -40));
        for (int i = 0; i < 20 && !breaker.enabled; i++) { E.HP -= 1; Run(1); }
        Run(10);
        Assert.True(breaker.enabled);
        Assert.False(On<Attack>().enabled);
        // Within 6000 steps (120 seconds) the slot is rubble again and the enemy stands within 2.5
        // of it.
        Assert.True(Until(() => ShrineManager.Instance().getShribbles()[12] is Rubble, 6000));
        Assert.True(Vector3.Distance(Pos, rubble.transform.position) < 2.5f);
    }

    [Fact]
    public void FuriousAttacksWithoutPause()
    {
        NewGame();
        ShrineCounter.playersShrinesCount = 6;
        E.HP = 10;
        Run(2);
        Assert.True(Until(() => Assets.PState.HP < 100, 1500));
        // The second hit lands within 70 steps (1.4 seconds) of the first.
        Assert.True(Until(() => Assets.PState.HP < 85, 70));
    }

    [Fact]
    public void DeathShowsTheWinCanvasAfterTwentySeconds()
    {
        NewGame();
        ShrineCounter.playersShrinesCount = 6;
        E.HP = 0;
        Run(2);
        Assert.Equal("Dead", On<Animator>().currentClip);
        Run(990);
        // 992 steps are 19.84 seconds, too soon; 20 more make 20.24 seconds, and the win screen
        // also sets timeScale to 0.
        Assert.False(Shown("Win Canvas"));
        Run(20);
        Assert.True(Shown("Win Canvas"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void EnemyHealthRegeneratesAndTakesSpearDamageWhileMortal()
    {
        NewGame();
        E.HP = 99;
        E.healthRegen = 2;
        Run(50);
        // One second at regen 2 would give 101, but health is expected to stop at 100.
        Assert.Equal(100, E.HP);
        var health = On<EnemyHealthManager>();
        Run(2);
        Assert.False(E.mortal);
        health.OnDamaged(30);
        // While not mortal, the 30 damage changes nothing; once shrine 16 is destroyed, it takes 3
        // × mortality.
        Assert.Equal(100, E.HP);
        ((Shrine)ShrineManager.Instance().getShribbles()[16]).OnDamage(100);
        Run(2);
        health.OnDamaged(30);
        Assert.Equal(100 - 3 * E.mortality, E.HP, 2);
        Assert.Equal(Color.green.g, On<Renderer>().material.color.g);
    }

    [Fact]
    public void MusicFadesInAndFollowsTheMood()
    {
        NewGame();
        var source = Find("MusicManager").GetComponent<AudioSource>();
        Assert.StartsWith("Calm", source.clip.name);
        Assert.InRange(source.volume, 0, 0.05f);
        Run(50);
        // Volume fades from near zero to 0.5 within one second; Alerted music plays at 0.2.
        Assert.Equal(0.5f, source.volume, 1);
        E.HP = 80;
        Run(1);
        Assert.StartsWith("Alerted", source.clip.name);
        Assert.Equal(0.2f, source.volume, 1);
        Run(3000);
        Assert.False(source.isPlaying);
        var manager = Get<MusicManager>();
        // After 60 seconds the clip has stopped and the manager's timer reads 10 to 30; within
        // 1510 steps a different Alerted clip starts.
        Assert.InRange(manager.timer, 10, 30);
        var old = source.clip;
        Assert.True(Until(() => source.isPlaying, 1510));
        Assert.NotSame(old, source.clip);
        Assert.StartsWith("Alerted", source.clip.name);
    }

    [Fact]
    public void HidingTargetDiesWhenMortalOrRunsToAFarHiddenSpot()
    {
        NewGame();
        var state = ScriptableObject.CreateInstance<EnemyState>();
        state.EData = Assets.EData;
        var target = new GameObject("Target");
        target.AddComponent<Renderer>().materials = new[] { new Material("Skin") };
        var hiding = target.AddComponent<HidingScript>();
        hiding.agent = target.AddComponent<NavMeshAgent>();
        hiding.EState = state;
        hiding.player = Find("Player").transform;
        Run(1);
        hiding.OnDamaged(30);
        // A fresh EnemyState is expected to be mortal, so the first hit deactivates the target.
        Assert.False(target.activeSelf);

        target.SetActive(true);
        state.mortal = false;
        var wall = new GameObject("Wall");
        wall.transform.position = new Vector3(0, 0, -45);
        wall.AddComponent<BoxCollider>().size = new Vector3(4, 10, 1);
        // The wall at z = -45 lies toward the spot at z = -48, the one the test expects to be
        // chosen as the hidden, far spot.
        hiding.hideSpots = new[] { new Vector3(0, 1, 10), new Vector3(30, 1, 30), new Vector3(0, 1, -48) }
            .Select(p => { var s = new GameObject("Spot"); s.transform.position = p; return s; }).ToArray();
        hiding.OnDamaged(30);
        // While not mortal, 30 damage takes 3 HP.
        Assert.Equal(state.maxHP - 3, state.HP);
        Assert.True(hiding.running);
        Assert.Same(hiding.hideSpots[2].transform, hiding.targetHide);
        Assert.Equal(new Vector3(0, 1, -48), hiding.agent.destination);

        hiding.running = false;
        hiding.hideSpots = hiding.hideSpots.Take(2).ToArray();
        // With only the two open spots left, OnDamaged runs on a task so a hang fails after 5
        // seconds instead of blocking, and no run starts.
        Assert.True(Task.Run(() => hiding.OnDamaged(30)).Wait(5000));
        Assert.False(hiding.running);
    }
}
