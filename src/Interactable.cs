/*
 * Interact, EndInteract and Terminate are empty virtual hooks for subclasses to override;
 * highlighting does nothing here.
 */
using UnityEngine;

public class Interactable : MonoBehaviour
{
    bool interactionEnabled = true;

    public virtual void Interact()
    {

    }

    public virtual void EndInteract()
    {

    }

    public virtual void Terminate()
    {

    }

    public void Highlight()
    {
    }

    public void EndHighlight()
    {
    }
}
