/*
 * An unbuilt shrine site that registers itself in ShrineManager's slot at index. SetTypeOfShrine
 * picks what to build and attaches an effect; Interact starts the Build animation, EndInteract
 * rewinds it through Destroy, and when the animation reaches its end BuildShrine swaps a new
 * Shrine into the slot and hides the rubble. Shrine.Terminate later reactivates it and calls
 * Terminate, which plays Destroy without building.
 */
using UnityEngine;

public class Rubble : Shribble
{
    public int index;
    public bool typeChosen;
    private Shrine shrinePrefab;
    public float progress;
    bool beingConstructed;
    bool beingDestroyed;
    bool changeOccured;
    Animator animator;
    GameObject effect;
    Material clothMaterial;

    // Start is called before the first frame update
    void Start()
    {
        isBuilt = false;
        ShrineManager.Instance().Set(this, index);
        type = (int)ShribbleType.NONE;
        animator = GetComponent<Animator>();
        beingConstructed = false;
        changeOccured = false;
        typeChosen = false;
        progress = 0;
        this.gameObject.tag = "Rubble";
    }

    // Update is called once per frame
    void Update()
    {
        ProcessConstruction();
    }

    public void SetTypeOfShrine(Shrine shrine, int type, Material clothMaterial, GameObject effectPrefab, bool isPlayers)
    {
        // Only the first choice stores prefab, owner, cloth and effect; type below is overwritten
        // on every call.
        if (!typeChosen)
        {
            shrinePrefab = shrine;
            this.isPlayers = isPlayers;
            // The cloth is kept for BuildShrine, which puts it on the new shrine's own "Cloth"
            // child, so the prefab stays as it is.
            this.clothMaterial = clothMaterial;

            effect = Object.Instantiate(effectPrefab);
            effect.transform.SetParent(transform);
            effect.transform.position = transform.position;
        }

        typeChosen = true;
        this.type = type;
    }

    public void BuildShrine()
    {
        var shrine = Object.Instantiate(shrinePrefab);
        for (int i = 0; i < shrine.transform.childCount; ++i)
        {
            var childTransform = shrine.transform.GetChild(i);
            if (childTransform.gameObject.name.Equals("Cloth"))
            {
                var childRenderer = childTransform.gameObject.GetComponent<Renderer>();
                childRenderer.material = clothMaterial;
                break;
            }
        }
        shrine.type = type;
        // The type moves to the shrine; the rubble slot goes back to NONE until chosen again.
        type = (int)ShribbleType.NONE;
        shrine.transform.position = transform.position;
        // The shrine receives the rubble's own state references, so those must already be set on
        // this Rubble.
        shrine.SetRubbleIndexAndData(this, index, EState, PState, GData);
        shrine.SetIsPlayers(isPlayers);
        ShrineManager.Instance().Set(shrine, index);
        typeChosen = false;
        Destroy(effect);
        // Deactivated rather than destroyed, because the shrine reactivates and re-registers it
        // when terminated.
        gameObject.SetActive(false);
    }

    public void ProcessConstruction()
    {
        if (beingConstructed || beingDestroyed)
        {
			// animation is not loaded yet the first frame after we play it
			// so this is a hack
			progress = !changeOccured? animator.GetCurrentAnimatorStateInfo(0).normalizedTime : 0;
            if (changeOccured)
            {
                changeOccured = false;
            }

			// Reaching the clip's end completes a build only when constructing; a finished Destroy
			// just clears both flags.
			if (progress >= 1)
			{
				if (beingConstructed)
					BuildShrine();

				beingConstructed = false;
				beingDestroyed = false;
			}
        }
    }

    public override void Interact()
    {
        // Needs a chosen type and no Build or Destroy already running.
        if (ConstructionNotStartedYet() && typeChosen)
        {
            beingConstructed = true;
            animator.Play("Build");
            changeOccured = true;
        }
    }

    public override void EndInteract()
    {
        if (ConstructionInProgress())
        {
            beingConstructed = false;
            // Starts Destroy at the mirrored point: at Build progress 0.3, Destroy resumes at 0.7,
            // so only the remaining 0.3 of Destroy plays.
            animator.Play("Destroy", 0, 1 - progress);
            changeOccured = true;
        }
    }

    public override void Terminate()
    {
        animator.Play("Destroy");
        beingDestroyed = true;
        changeOccured = true;
    }

    public bool ConstructionNotStartedYet()
    {
        return !beingConstructed && !beingDestroyed;
    }

    public bool TypeNotChosenYet()
    {
        return ConstructionNotStartedYet() && !typeChosen;
    }

    private bool ConstructionInProgress()
    {
        return beingConstructed && !beingDestroyed;
    }
}
