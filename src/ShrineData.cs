/*
 * Asset holding one side's shrine menu; ShrineManager reads items[type - 1], so item order must
 * follow ShribbleType.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShrineData", menuName = "Shrine Data")]
public class ShrineData : ScriptableObject
{
    public ShrineItem[] items;
    public Material clothMaterial;
    public GameObject ownerEffect;

    [System.Serializable]
    public class ShrineItem : MenuItem
    {
        public Shrine shrine;
        public GameObject effect;
    }
}
