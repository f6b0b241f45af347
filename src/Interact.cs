/*
 * Each frame a ray is cast from this transform along its forward axis, on the Interactable layer
 * and up to PState.interactDistance, to find the object being looked at. That object is
 * highlighted and receives key presses: E starts and ends interaction. Pressing Q over Rubble with
 * no type yet opens a radial menu, and releasing Q reads the choice; if the inventory can pay, the
 * rubble becomes that shrine type. Looking away, or setting the interrupted flag, ends the
 * highlight, the interaction and any open menu.
 */
using UnityEngine;

public class Interact : MonoBehaviour
{
    public ShrineData PShrineData;
    public PlayerState PState;
    public bool interrupted;

    private Interactable observedObject;
    private bool radialSpawned = false;
    public InventoryManager IManager;

    void Update()
    {
        if (IsObservingObject())
        {
            observedObject.Highlight();
            if (interrupted)
            {
                ProcessInterruption();
                return;
            }
            ProcessInput();
            return;
        }
        else if(observedObject != null)
        {
            ProcessInterruption();
            observedObject = null;
            return;
        }
    }

    private void ProcessInput()
    {
        if (Input.GetKeyDown("e"))
        {
            observedObject.Interact();
        }
        if(Input.GetKeyUp("e"))
        {
            observedObject.EndInteract();
        }

        if(observedObject is Rubble
            && (observedObject as Rubble).TypeNotChosenYet())
        {
            if (Input.GetKeyDown("q"))
            {
                radialSpawned = true;
                GUIController.Instance().SpawnRadialMenu(PShrineData.items);
            }

            if (Input.GetKeyUp("q") && radialSpawned)
            {
                radialSpawned = false;
                int choice = GUIController.Instance().DestroyRadialMenu();
                // A negative choice skips the purchase. Otherwise the index selects the inventory
                // shrine type and the item entry, and index plus one is passed on to the rubble.
                if (choice > -1)
                {
                    if ((observedObject is Rubble) && IManager.RemoveResources((InventoryManager.ShrineType)choice))
                    {
                        var rubble = (observedObject as Rubble);
                        rubble.SetTypeOfShrine(PShrineData.items[choice].shrine, choice + 1, PShrineData.clothMaterial, PShrineData.items[choice].effect, true);
                    }
                    // Clearing the target after a choice means Update must find the rubble again
                    // before it is handled again.
                    observedObject = null;
                }
                return;
            }
        }
    }

    private void ProcessInterruption()
    {
        observedObject.EndHighlight();
        observedObject.EndInteract();
        if (radialSpawned)
        {
            radialSpawned = false;
            GUIController.Instance().DestroyRadialMenu();
        }
    }

    private void ProcessInventoryInteraction()
    {
        if(Input.GetKeyDown("q"))
        {
            radialSpawned = true;
        }
        if(Input.GetKeyUp("q"))
        {
            radialSpawned = false;
        }
    }

    private void OnDemaged()
    {
        if (radialSpawned)
        {
            radialSpawned = false;
            GUIController.Instance().DestroyRadialMenu();
        }
    }

    private bool IsObservingObject()
    {
        RaycastHit hit;
        
        if (Physics.Raycast(transform.position, transform.forward, out hit, PState.interactDistance, LayerMask.GetMask("Interactable")))
        {
            Interactable temp = observedObject;
            observedObject = hit.collider.gameObject.GetComponent(typeof(Interactable)) as Interactable;
            // When the ray moves straight onto another object, the old one is kept and false is
            // returned. Update then ends the old object and clears the slot, and the new object is
            // picked up the next frame.
            if (temp != null && !temp.Equals(observedObject))
            {
                observedObject = temp;
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }
}
