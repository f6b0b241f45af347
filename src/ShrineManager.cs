using UnityEngine;

/// <summary>
/// Singleton that holds the 26 level slots, each holding either a Rubble or the Shrine built on it.
/// </summary>
public class ShrineManager : MonoBehaviour
{
    /// <summary>
    /// The 26 slots; SaveShrines and the check in BuildInitialEnemyShrines follow its length.
    /// </summary>
    private Shribble[] shribbles = new Shribble[26];
    private static ShrineManager ins;
    public ShrineData PShrineData;
    public ShrineData EShrineData;
    public int[] shrineIndexes;
    bool initialized;

    public static ShrineManager Instance()
    {
        return ins;
    }

    /// <summary>
    /// A second instance destroys its whole GameObject, not only this component.
    /// </summary>
    public void Awake() //This method is called before Start whereas Start is called before Update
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

    public void Set(Shribble shribble, int index)
    {
        shribbles[index] = shribble;
    }

    //0 - Nothing
    //1 - Crystal
    //2 - Statue
    //3 - Flower
    //4 - Skull
    //5 - Mushroom
    //Negative - Enemy shrine
    public int[] SaveShrines()
    {
        // Every slot must be filled, or this throws. A type of 0 saves as 0 whichever side owns
        // it.
        int[] info = new int[shribbles.Length];
        for (int i = 0; i < shribbles.Length; ++i)
        {
            info[i] = shribbles[i].isPlayers ? shribbles[i].type :
                -shribbles[i].type;
        }

        return info;
    }

    /// <summary>
    /// Only rubble can be rebuilt, so this runs on freshly started slots. Type n uses items[n-1];
    /// for example, -3 gives an enemy shrine from EShrineData.items[2] with type 3.
    /// </summary>
    public void LoadShrines(int[] saved)
    {
        for (int i = 0; i < saved.Length; ++i)
        {
            if (saved[i] != (int)ShribbleType.NONE)
            {
                var rubble = shribbles[i] as Rubble;
                if (saved[i] > 0)
                {
                    //player shrines
                    rubble.SetTypeOfShrine(PShrineData.items[saved[i]-1].shrine, saved[i],
                        PShrineData.clothMaterial, PShrineData.items[saved[i] - 1].effect, true);
                }
                else
                {
                    //enemy shrines
                    rubble.SetTypeOfShrine(EShrineData.items[-saved[i]-1].shrine, -saved[i],
                        EShrineData.clothMaterial, EShrineData.items[-saved[i] - 1].effect, false);
                }
                rubble.BuildShrine();
            }
        }
    }

    /// <summary>
    /// Returns null when there is no unbuilt rubble.
    /// </summary>
    public Shribble GetClosestRubble(Vector3 position)
    {
        Shribble closest = null;
        float minDist = float.MaxValue;
        foreach (var shribble in shribbles)
        {
            if (shribble is Rubble && !shribble.isBuilt)
            {                
                var shribbleDist = (shribble.transform.position - position).magnitude;
                if(shribbleDist < minDist)
                {
                    minDist = shribbleDist;
                    closest = shribble;
                }
            }
        }

        return closest;
    }

    /// <summary>
    /// Index entries above 25 still throw; the size check only logs and does not stop the loop.
    /// </summary>
    public void BuildInitialEnemyShrines()
    {
        if(shrineIndexes.Length > shribbles.Length)
        {
            Debug.LogError("Trying to build too many shrines");
        }

        for (int i = 0; i < shrineIndexes.Length; ++i)
        {
            int index = shrineIndexes[i];

            if (shribbles[index] != null && !shribbles[index].isBuilt)
            {
                var rubble = shribbles[index] as Rubble;
                // Entries 0 to 4 get one of each type, in the order of EShrineData.items, with
                // type i+1.
                if (i < 5)
                {
                    rubble.SetTypeOfShrine(EShrineData.items[i].shrine, i + 1,
                        EShrineData.clothMaterial, EShrineData.items[i].effect, false);
                }
                //First two shrines are stupid and we do not have resources to pile
                //enemy shrines up to the defence max. So instead we build rising wave of
                //useless shrines: statues and crystals in turn. Magic numbers     ¯\_(ツ)_/¯
                else
                {
                    // For example, i=5 gives type 2 (items[1]) and i=6 gives type 1 (items[0]).
                    int shrineTypeMod2 = i % 2;
                    rubble.SetTypeOfShrine(EShrineData.items[shrineTypeMod2].shrine, shrineTypeMod2 + 1,
                        EShrineData.clothMaterial, EShrineData.items[shrineTypeMod2].effect, false);
                }
                rubble.BuildShrine();
            }
        }
    }

    public Shribble[] getShribbles()
    {
        return shribbles;
    }
}
