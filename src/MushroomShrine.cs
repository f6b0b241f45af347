using UnityEngine;

/// <summary>
/// This has no stat effect; it only counts toward the shrine totals.
/// </summary>
public class MushroomShrine : Shrine
{
    // Start is called before the first frame update
    void Start()
    {
        isBuilt = true;
    }
}
