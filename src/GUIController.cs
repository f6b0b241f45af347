/*
 * Drives the heads-up display: a single scene instance refreshes, every frame, the health and
 * stamina bars, the inventory counts from PlayerState and per-owner tallies of built shrines read
 * from ShrineManager's slots. It also owns one open RadialMenu at a time, created by
 * SpawnRadialMenu and torn down by DestroyRadialMenu, which hands back whatever the menu had
 * selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIController : MonoBehaviour
{
    /// <summary>
    /// Set by the first GUIController to wake; any later copy destroys its whole game object, so
    /// Instance() returns the survivor.
    /// </summary>
    public static GUIController ins;

    public PlayerData PData;
    public PlayerState PState;

    public Image HPbar;
    public Image StaminaBar;

    public RadialMenu menuPrefab;
    private RadialMenu menu;

    public Text stickCount;
    public Text ropeCount;
    public Text crystalCount;
    public Text mushroomCount;
    public Text flowerCount;
    public Text statueCount;
    public Text skullCount;

    public Text PCrystal;
    public Text PFlower;
    public Text PMushroom;
    public Text PSkull;
    public Text PStatue;

    public Text ECrystal;
    public Text EFlower;
    public Text EMushroom;
    public Text ESkull;
    public Text EStatue;

    public static GUIController Instance()
    {
        return ins;
    }

    private void Awake() //This method is called before Start whereas Start is called before Update
    {
        if (ins == null)
        {
            ins = this;
        }
        else if (ins != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void Update()
    {
        UpdateHP();
        UpdateStamina();
        UpdateInv();
        UpdateShrines();
    }

    /// <summary>
    /// Parents the new menu under this object with worldPositionStays false, so it keeps its prefab
    /// layout within the canvas; SpawnButtons runs immediately, before the menu's own Start and
    /// Update.
    /// </summary>
    public void SpawnRadialMenu(MenuItem[] data)
    {
        menu = Instantiate(menuPrefab);
        menu.transform.SetParent(transform, false);

        menu.SpawnButtons(data);
    }

    /// <summary>
    /// Reads the choice before destroying the menu: a ring index, -1 for the center button, or -2
    /// if the menu never ran an Update. Needs a prior SpawnRadialMenu call to have set menu.
    /// </summary>
    public int DestroyRadialMenu()
    {
        int selection = menu.GetSelected();
        Destroy(menu.gameObject);

        return selection;
    }

    private void UpdateHP()
    {
        // fillAmount is the ratio of current to maximum; Image clamps it to the 0 to 1 range.
        HPbar.fillAmount = PState.HP/PState.maxHP;
    }

    private void UpdateStamina()
    {
        StaminaBar.fillAmount = PState.stamina / PState.maxStamina;
    }

    private void UpdateInv()
    {
        stickCount.text = PState.sticks.ToString();
        ropeCount.text = PState.ropes.ToString();
        crystalCount.text = PState.crystals.ToString();
        mushroomCount.text = PState.mushrooms.ToString();
        flowerCount.text = PState.flowers.ToString();
        statueCount.text = PState.statues.ToString();
        skullCount.text = PState.skulls.ToString();
    }
    public void UpdateShrines()
    {
        // Recounted from scratch each call, so the labels match the current slot contents rather
        // than accumulating.
        var Shribbles = ShrineManager.Instance().getShribbles();
        int PCrystalCount = 0, PFlowerCount = 0, PMushroomCount = 0, PSkullCount = 0, PStatueCount = 0;
        int ECrystalCount = 0, EFlowerCount = 0, EMushroomCount = 0, ESkullCount = 0, EStatueCount = 0;
        
        foreach (var shribble in Shribbles)
        {
            // Only built entries count: Rubble slots report isBuilt false, and a type outside the
            // five cases, such as NONE, matches no case and is ignored.
            if(shribble.isBuilt)
            switch ((ShribbleType)shribble.type)
            {
                case ShribbleType.CRYSTAL:
                    if (shribble.isPlayers)
                        PCrystalCount++;
                    else
                        ECrystalCount++;
                    break;
                case ShribbleType.FLOWER:
                    if (shribble.isPlayers)
                        PFlowerCount++;
                    else
                        EFlowerCount++;
                    break;
                case ShribbleType.MUSHROOM:
                    if (shribble.isPlayers)
                        PMushroomCount++;
                    else
                        EMushroomCount++;
                    break;
                case ShribbleType.SKULL:
                    if (shribble.isPlayers)
                        PSkullCount++;
                    else
                        ESkullCount++;
                    break;
                case ShribbleType.STATUE:
                    if (shribble.isPlayers)
                        PStatueCount++;
                    else
                        EStatueCount++;
                    break;
            }
        }

        PCrystal.text = PCrystalCount.ToString();
        PFlower.text = PFlowerCount.ToString();
        PMushroom.text = PMushroomCount.ToString();
        PSkull.text = PSkullCount.ToString();
        PStatue.text = PStatueCount.ToString();

        ECrystal.text = ECrystalCount.ToString();
        EFlower.text = EFlowerCount.ToString();
        EMushroom.text = EMushroomCount.ToString();
        ESkull.text = ESkullCount.ToString();
        EStatue.text = EStatueCount.ToString();
    }

}
