/*
 * Serializable description of one radial menu entry: an id, its resource cost in Price, and the
 * sprites RadialButton swaps between.
 */
using UnityEngine;

[System.Serializable]
public class MenuItem
{
    public string id;
    public Price price;
    public Sprite defaultSprite;
    public Sprite selectedSprite;

    [System.Serializable]
    public class Price
    {
        public int stick;
        public int rope;
        public int crystal;
        public int mushroom;
        public int staute;
        public int flower;
        public int skull;
    }
}
