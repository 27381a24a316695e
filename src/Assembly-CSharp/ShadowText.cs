/*
 * Builds a drop shadow for a ScalableText. Initialize clones the target's object, strips the clone
 * down to its text-rendering components, adds a fresh ScalableText or LocalizedText, and parents
 * it to the target at a fixed offset in shadowColor. Start runs Initialize before subscribing to
 * the target's text changes, so each later change is copied to the shadow. OnDestroy removes that
 * subscription.
 */
using System;
using UnityEngine;

public class ShadowText : MonoBehaviour
{
    public ScalableText targetText;

    protected ScalableText shadowText;
    public Vector3 offset = new Vector3(0.0f, -0.5f, 0.1f);
    public Color shadowColor = Color.black;

    // Use this for initialization
    void Start ()
    {
        Initialize();

        targetText.TextChangedListeners += TargetTextChanged;
    }
	
    private void OnDestroy()
    {
        if(targetText != null)
        {
            targetText.TextChangedListeners -= TargetTextChanged;
        }
    }

    protected void Initialize()
    {
        // The target is deactivated while it is cloned, so the copy is created inactive and its
        // copied scripts do not wake up before they are stripped; the original active state is
        // restored at the end.
        bool wasActive = targetText.gameObject.activeInHierarchy;
        targetText.gameObject.SetActive(false);

        GameObject shadow = Instantiate(targetText.gameObject) as GameObject;

        //remove all components except textmesh, transform, mesh renderer and bounding box
        Component[] components = shadow.GetComponents<Component>();
        foreach(Component c in components)
        {
            Type type = c.GetType();
            // Exact type comparison, so subclasses of these types are destroyed too, as is a
            // copied ShadowText if the target object carries one.
            if(type == typeof(TextMesh) || type == typeof(Transform) || type == typeof(MeshRenderer) || type == typeof(BoundingBox))
            {
                continue;
            }

            Destroy(c);
        }

        // A localized target gets a LocalizedText shadow with the same validateText setting; any
        // other target gets a plain ScalableText.
        if(targetText is LocalizedText)
        {
            LocalizedText local = targetText as LocalizedText;
            LocalizedText shadowT = shadow.AddComponent<LocalizedText>();
            shadowT.validateText = local.validateText;
            shadowText = shadowT;
        }
        else
        {
            shadowText = shadow.AddComponent<ScalableText>();
        }

        shadowText.textMesh = shadow.GetComponent<TextMesh>();

        shadowText.multiline = targetText.multiline;
        shadowText.abbreviateInsteadOfScale = targetText.abbreviateInsteadOfScale;

        // The shadow is parented to the target first, so the offset assigned below is relative to
        // the target: by default half a unit down and 0.1 along z.
        shadowText.transform.parent = targetText.transform;
        shadowText.Text = targetText.Text;

        UtilityFunctions.MakeTransformIdentity(shadowText.transform);
        shadowText.transform.localPosition = offset;
        shadowText.transform.localScale = Vector3.one;

        shadowText.textMesh.color = shadowColor;

        targetText.gameObject.SetActive(wasActive);
        shadowText.gameObject.SetActive(true);

        // Each time the shadow rebuilds its text mesh, its local scale is forced back to one, so
        // it follows the target's size only through parenting.
        shadowText.TextMeshUpdatedListeners += ShadowTextMeshUpdated;
    }

    protected void TargetTextChanged(string text)
    {
        if(shadowText != null)
        {
            shadowText.Text = text;
        }
    }

    protected void ShadowTextMeshUpdated()
    {
        shadowText.transform.localScale = Vector3.one;
    }
}
