/*
 * A circular picker whose buttons are laid out evenly around the center, plus one center button.
 * After SpawnButtons builds them, each frame ProcessInput moves a virtual cursor by the mouse's
 * motion, clamped to the ring radius, and SelectButton highlights whichever button lies nearest to
 * it, also showing one recipe panel. The cursor is unlocked while the menu exists and locked again
 * when it is destroyed; GetSelected reports the current choice.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialMenu : MonoBehaviour
{
    public RadialButton buttonPrefab;
    /// <summary>
    /// Ring radius in local units, also the farthest the virtual cursor may move from the center.
    /// </summary>
    public int buttonOffset;
    public Image background;
    public MenuItem centerItem;

    RadialButton[] buttons;
    RadialButton centerButton;
    /// <summary>
    /// -2 means nothing chosen yet, -1 the center button, 0 and up an index into buttons.
    /// </summary>
    int selected;

    Vector3 oldCursorPosition;
    Vector3 virtualCursorPosition;
    Vector3 menuOffset;

    public RectTransform crystalRecipe;
    public RectTransform mushroomRecipe;
    public RectTransform skullRecipe;
    public RectTransform flowerRecipe;
    public RectTransform statueRecipe;

    private void Start()
    {
        // Starting at -2, which GetClosestButton never returns, forces the first SelectButton to
        // highlight something.
        selected = -2;
        oldCursorPosition = new Vector3();
        virtualCursorPosition = new Vector3();
        // The mouse position when the menu opens becomes the origin, so cursor motion is measured
        // from there.
        menuOffset = Input.mousePosition;
        PlayerLookManager.Instance().UnlockCursor();
    }

    private void OnDestroy()
    {
        PlayerLookManager.Instance().LockCursor();
    }

    private void Update()
    {
        ProcessInput();
        SelectButton();
    }

    public void SpawnButtons(MenuItem[] data)
    {
        int numButtons = data.Length;
        buttons = new RadialButton[numButtons];

        for (int i = 0; i < numButtons; i++)
        {
            // Buttons start at the top and go clockwise: with four, i = 1 gives angle π/2 and
            // offset (buttonOffset, 0) on the right.
            float angle = (2 * Mathf.PI/numButtons) * i;
            Vector3 offset = new Vector3(Mathf.Sin(angle), Mathf.Cos(angle), 0)*buttonOffset;

            RadialButton button = Instantiate(buttonPrefab);
            button.transform.SetParent(transform, false);
            button.transform.localPosition = offset;

            button.SetData(data[i]);

            buttons[i] = button;
        }

        // The center button gets no position of its own, keeping the prefab's local position under
        // the menu.
        centerButton = Instantiate(buttonPrefab);
        centerButton.transform.SetParent(transform, false);
        centerButton.SetData(centerItem);
    }
    
    public int GetSelected()
    {
        return selected;
    }

    private void ProcessInput()
    {
        Vector3 newCursorPosition = Input.mousePosition - menuOffset;
        // Only the change since last frame is added, so after clamping, moving further outward
        // gains nothing and any move back inward takes effect at once.
        virtualCursorPosition += newCursorPosition - oldCursorPosition;

        if(virtualCursorPosition.magnitude > buttonOffset)
        {
            // With buttonOffset 100, a cursor at (120, 0) is pulled back to (100, 0).
            virtualCursorPosition = virtualCursorPosition.normalized * buttonOffset;
        }

        oldCursorPosition = newCursorPosition;
    }

    private void SelectButton()
    {
        int closestButton = GetClosestButton();

        // Sprites change only when the nearest button differs, so an unchanged choice does no
        // work.
        if(selected != closestButton)
        {
            //Deselect current button
            if (selected > -1)
            {
                buttons[selected].SetDefaultSprite();
            }
            //Deselect center button
            else if(selected == -1)
            {
                centerButton.SetDefaultSprite();
            }

            //Select new button
            if(closestButton > -1)
            {
                buttons[closestButton].SetSelectedSprite();
            }
            //Select center button
            else if (closestButton == -1)
            {
                centerButton.SetSelectedSprite();
            }

            selected = closestButton;
        }
    }

    private int GetClosestButton()
    {
        float minDistance = float.MaxValue;
        float distance;
        int closest = -1;
        for (int i = 0; i < buttons.Length; i++)
        {
            var vectorToCursor = buttons[i].transform.localPosition - virtualCursorPosition;
            distance = vectorToCursor.magnitude;
            if (distance < minDistance)
            {
                closest = i;
                minDistance = distance;
            }
        }

        // The center wins only when strictly nearer than every ring button; then all recipe panels
        // are hidden.
        distance = (centerButton.transform.localPosition - virtualCursorPosition).magnitude;
        if (distance < minDistance)
        {
            crystalRecipe.gameObject.SetActive(false);
            mushroomRecipe.gameObject.SetActive(false);
            statueRecipe.gameObject.SetActive(false);
            skullRecipe.gameObject.SetActive(false);
            flowerRecipe.gameObject.SetActive(false);

            return -1;
        }

        Debug.Log(closest);
        // Ring indexes 0 to 4 each show exactly one recipe panel; any other index leaves the
        // panels as they were.
        switch (closest)
        {
            case 0:
                crystalRecipe.gameObject.SetActive(true);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 1:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(true);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 2:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(true);
                break;
            case 3:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(false);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(true);
                flowerRecipe.gameObject.SetActive(false);
                break;
            case 4:
                crystalRecipe.gameObject.SetActive(false);
                mushroomRecipe.gameObject.SetActive(true);
                statueRecipe.gameObject.SetActive(false);
                skullRecipe.gameObject.SetActive(false);
                flowerRecipe.gameObject.SetActive(false);
                break;
            default:               
                break;
        }
        
        return closest;
    }
}
