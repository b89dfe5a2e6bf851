/*
 * Groups the GUI3DObjects under this object. Awake gives each a back-reference to the form, whose
 * parentCamera they use for layout. Start and Refresh lay them all out, and SetVisibility shows or
 * hides them together with the camera.
 */
using UnityEngine;

public class GUI3DForm : MonoBehaviour
{
    public Camera parentCamera;

    GUI3DObject[] objects = new GUI3DObject[0];

    [HideInInspector]
    [SerializeField]
    bool isVisible = true;

    public bool IsVisible
    {
        get { return isVisible; }
    }

    protected virtual void Awake()
    {
        objects = GetComponentsInChildren<GUI3DObject>();
        for (int i = 0; i < objects.Length; i++)
            objects[i].parent = this;
    }

    void Start()
    {
        for (int i = 0; i < objects.Length; i++)
            objects[i].Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < objects.Length; i++)
            objects[i].Refresh();
    }

    public virtual void SetVisibility(bool visible)
    {
        this.isVisible = visible;
        for (int i = 0; i < objects.Length; i++)
            objects[i].Enabled = visible;
        parentCamera.enabled = visible;
    }
    
}
