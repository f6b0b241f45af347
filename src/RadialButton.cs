/*
 * One radial menu slot that shows its MenuItem's default sprite once SetData runs, and swaps
 * sprites when RadialMenu selects or deselects it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialButton : MonoBehaviour
{
    public Image image;
    bool selected;
    MenuItem data;

    public void SetData(MenuItem data)
    {
        this.data = data;
        SetDefaultSprite();
    }

    public void SetDefaultSprite()
    {
        image.sprite = data.defaultSprite;
    }
    public void SetSelectedSprite()
    {
        image.sprite = data.selectedSprite;
    }
}
