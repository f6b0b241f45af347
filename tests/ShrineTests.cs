/*
 * Exercises pickups, the radial shrine menu, building and breaking shrines, and the effects
 * shrines have on player, enemy and game data. Each site in ShrineManager's list holds either a
 * Rubble or a built Shrine, and the object is swapped when a shrine is built or broken, so tests
 * re-read the slot rather than keep a reference. Face places and turns the player. Choose holds q
 * to show the menu, moves the pointer and releases q to commit. Build skips the menu and the
 * building time.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ShrineTests
{
    static PlayerState P => Assets.PState;
    static Shribble Slot(int i) => ShrineManager.Instance().getShribbles()[i];

    static void Face(Vector3 position, float yaw)
    {
        var player = Find("Player").transform;
        player.position = position;
        player.rotation = Quaternion.Euler(0, yaw, 0);
        Run(2);
    }

    /// <summary>
    /// Cloth is the material on the first child's renderer. The ?. yields null when no material is
    /// set.
    /// </summary>
    static string Cloth(Component shrine) => shrine.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial?.name;

    /// <summary>
    /// Site i stands at z = -18 + 3i with the player facing yaw 270. For example, site 6 is at z =
    /// 0.
    /// </summary>
    static void AtSite(int i) => Face(new Vector3(-7, 0, -18 + 3 * i), 270);

    static void Choose(float dx, float dy)
    {
        // The menu shows while q is held. The choice takes effect on the free frame after q is
        // released.
        Run(2, "q");
        Do($"mouse {dx} {dy}");
        Run(2, "q");
        Run(1);
    }

    static void Build(int site, int kind, bool players = true)
    {
        // kind is a 0-based index into items, while the shrine's type number is kind + 1, so
        // crystal (kind 0) is type 1.
        var data = players ? Assets.PShrineData : Assets.EShrineData;
        ((Rubble)Slot(site)).SetTypeOfShrine(data.items[kind].shrine, kind + 1, data.clothMaterial, data.items[kind].effect, players);
        ((Rubble)Slot(site)).BuildShrine();
    }

    [Fact]
    public void EachKindOfPickupCountsOnceAndHides()
    {
        NewGame();
        var names = new[] { "Sticks", "Ropes", "Crystals", "Mushrooms", "Flowers", "Statues", "Skulls" };
        var pickups = new[] { "Stick 1", "Rope 1", "Crystal 1", "Mushroom 1", "Flower 1", "Statue 1", "Skull 1" };
        for (int k = 0; k < 7; k++)
        {
            // The seven pickups lie around the origin at yaws 60, 90, …, 240, one press of e each.
            Face(Vector3.zero, 60 + 30 * k);
            Run(1, "e");
            Run(1);
            Assert.False(Shown(pickups[k]));
            Assert.Equal("1", Text(names[k]));
        }
        // Facing the first stick again adds nothing, because its pickup is hidden.
        Face(Vector3.zero, 60);
        Run(1, "e");
        Assert.Equal(1, P.sticks);
    }

    [Fact]
    public void ShrineMenuSelectsTheNearestButtonAndPaysThePrice()
    {
        NewGame();
        AtSite(6);
        P.sticks = 2; P.ropes = 1; P.statues = 1;
        Run(2, "q");
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Do("mouse 100 30");
        Run(1, "q");
        // A pointer move of (100, 30) highlights the second radial button, the statue, and shows
        // its recipe.
        Assert.Equal("Statue Selected", Engine.Objects.Where(o => o.name == "Radial Button(Clone)").Select(o => o.GetComponent<UnityEngine.UI.Image>().sprite.name).ElementAt(1));
        Assert.True(Shown("Statue Recipe"));
        Assert.False(Shown("Crystal Recipe"));
        Run(1);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Shown("Radial Menu(Clone)"));
        var site = (Rubble)Slot(6);
        Assert.True(site.typeChosen);
        Assert.Equal(2, site.type);
        // The statue costs one rope and one statue and leaves the two sticks.
        Assert.Equal((2, 0, 0), (P.sticks, P.ropes, P.statues));
        // Choosing a kind leaves the shared prefab without a cloth.
        Assert.Null(Cloth(Assets.PShrineData.items[1].shrine));
        Assert.True(Shown("Statue Effect (Player)(Clone)"));
    }

    [Fact]
    public void ShrineMenuChoosesNothingWithoutThePriceOrASelection()
    {
        NewGame();
        AtSite(6);
        P.sticks = 1;
        // A pointer move of (0, 100) picks the crystal. With only one stick and no crystal nothing
        // is chosen, and a centred pointer or a one-frame tap of q chooses nothing either.
        Choose(0, 100);
        Assert.False(((Rubble)Slot(6)).typeChosen);
        Assert.Equal(1, P.sticks);

        P.crystals = 1;
        Choose(0, 0);
        Assert.False(((Rubble)Slot(6)).typeChosen);
        Run(1, "q");
        Run(1);
        Assert.False(((Rubble)Slot(6)).typeChosen);
        Assert.Equal((1, 1), (P.sticks, P.crystals));
        Choose(0, 100);
        Assert.True(((Rubble)Slot(6)).typeChosen);
        // Once both are held, the crystal takes one stick and one crystal.
        Assert.Equal((0, 0), (P.sticks, P.crystals));
    }

    [Fact]
    public void HoldingEBuildsTheShrineAndLettingGoRewinds()
    {
        NewGame();
        AtSite(6);
        P.sticks = P.crystals = 1;
        Choose(0, 100);
        var site = (Rubble)Slot(6);
        Run(76, "e");
        // 76 frames of holding e give about half progress, so a full build needs roughly 152
        // frames.
        Assert.Equal(0.5f, site.progress, 1);
        Run(1);
        Assert.Equal("Destroy", site.GetComponent<Animator>().currentClip);
        // Letting go plays Destroy from the reached point, 0.5. After 80 frames the site is still
        // the same rubble with its type kept.
        Assert.Equal(0.5f, site.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime, 1);
        Run(80);
        Assert.Same(site, Slot(6));
        Assert.True(site.typeChosen);

        Run(160, "e");
        // A full build puts a new CrystalShrine in the slot, deactivates the rubble, removes the
        // effect preview and raises the player count.
        Assert.True(Slot(6) is CrystalShrine && Slot(6).isPlayers && Slot(6).isBuilt);
        Assert.False(site.gameObject.activeSelf);
        Assert.False(Shown("Crystal Effect (Player)(Clone)"));
        Assert.Equal("1", Text("Player Crystal Shrines"));
        Assert.Equal("Player Cloth", Cloth(Slot(6)));

        var crystal = Assets.PShrineData.items[0];
        ((Rubble)Slot(7)).SetTypeOfShrine(crystal.shrine, 1, Assets.PShrineData.clothMaterial, crystal.effect, true);
        ((Rubble)Slot(8)).SetTypeOfShrine(crystal.shrine, 1, Assets.EShrineData.clothMaterial, crystal.effect, false);
        ((Rubble)Slot(7)).BuildShrine();
        ((Rubble)Slot(8)).BuildShrine();
        // Each built copy wears the cloth material passed in, while the shared crystal prefab
        // keeps none.
        Assert.Equal(("Player Cloth", "Enemy Cloth"), (Cloth(Slot(7)), Cloth(Slot(8))));
        Assert.Null(Cloth(crystal.shrine));
    }

    [Fact]
    public void ShrineEffectsHoldWhileTheyStandAndAreUndone()
    {
        NewGame();
        Run(2);
        // These are the start values while only the enemy's shrines stand.
        Assert.False(Assets.EState.mortal);
        Assert.False(P.canSprint);
        Assert.Equal(Assets.PData.javelinReloadTime + 6, P.spearReload);
        Assert.Equal(Assets.EData.mortality - 1, Assets.EState.mortality);
        for (int k = 0; k < 5; k++) Build(k, k);
        // Places the player at site 4, beside the five shrines just built at sites 0 to 4.
        Find("Player").transform.position = new Vector3(-7, 0, -6);
        Run(3);
        Assert.Equal(Assets.PData.movementSpeed + 0.5f, P.maxSpeed);
        Assert.Equal(Assets.PData.staminaRegen + 10, P.staminaRegen);
        Assert.Equal(0.9f, Assets.GData.timeFlowSpeed);
        Assert.Equal(Assets.EData.mortality - 0.5f, Assets.EState.mortality);
        Assert.Equal(2, P.healthRegen);
        Find("Enemy").transform.position = new Vector3(-6, 0, 31);
        Run(3);
        Assert.Equal(1, Assets.EState.healthRegen);

        // Breaking these ten slots, player and enemy shrines alike, restores every value to its
        // base.
        foreach (var i in new[] { 0, 1, 2, 3, 13, 14, 15, 16, 18, 19 }) ((Shrine)Slot(i)).OnDamage(100);
        Run(3);
        Assert.Equal(Assets.PData.movementSpeed, P.maxSpeed);
        Assert.Equal(25, P.maxSpeedSquared);
        Assert.Equal(Assets.PData.staminaRegen, P.staminaRegen);
        Assert.Equal(1, Assets.GData.timeFlowSpeed);
        Assert.Equal(Assets.EData.mortality, Assets.EState.mortality);
        Assert.True(Assets.EState.mortal && P.canSprint);
        Assert.Equal(Assets.PData.javelinReloadTime, P.spearReload);
        Find("Player").transform.position = Vector3.zero;
        Find("Enemy").transform.position = new Vector3(0, 0, 25);
        Run(3);
        Assert.Equal(0.5f, P.healthRegen);
        Assert.Equal(0, Assets.EState.healthRegen);
    }

    [Fact]
    public void BreakingPutsTheRubbleBackAndTheCountsFollow()
    {
        NewGame();
        Build(0, 0);
        Build(1, 2);
        Run(2);
        Assert.Equal(2, ShrineCounter.playersShrinesCount);
        var shrine = (Shrine)Slot(1);
        // 30 damage leaves the shrine standing, and one more point breaks it.
        shrine.OnDamage(30);
        Run(1);
        Assert.Same(shrine, Slot(1));
        shrine.OnDamage(1);
        Run(2);
        Assert.Equal(1, ShrineCounter.playersShrinesCount);
        var rubble = (Rubble)Slot(1);
        Assert.True(rubble.gameObject.activeSelf);
        Assert.Equal("Destroy", rubble.GetComponent<Animator>().currentClip);
        // The new rubble has already begun, playing Destroy. After 160 frames it is back to having
        // no type.
        Assert.False(rubble.ConstructionNotStartedYet());
        Assert.Equal("0", Text("Player Flower Shrines"));
        Run(160);
        Assert.True(rubble.TypeNotChosenYet());

        Assert.Equal(0, Get<AI>().currentState);
        ((Shrine)Slot(13)).OnDamage(100);
        Run(2);
        Assert.True(ShrineCounter.enemysShrineDestroyed);
        // Breaking an enemy shrine sets enemysShrineDestroyed, moves the AI from state 0 to 1 and
        // lowers the enemy crystal count from 2 to 1.
        Assert.Equal(1, Get<AI>().currentState);
        Assert.Equal("1", Text("Enemy Crystal Shrines"));
    }
}
