/*
 * A GUI3DObject that also owns a text mesh found among its children. The text mesh, its renderer
 * and its transform are each looked up on first use and cached. Enabled also toggles the text
 * renderer. CalculateTextRect measures the text on screen through the parent form's camera, so
 * parent must already be set.
 */
using UnityEngine;

public class GUI3DLabel : GUI3DObject
{
    TextMesh _textMesh;
    MeshRenderer _textMeshRenderer;
    Transform _textTransform;

    TextMesh textMesh
    {
        get
        {
            if (_textMesh == null)
            {
                _textMesh = GetComponentInChildren<TextMesh>();
            }
            return _textMesh;
        }
    }
    
    MeshRenderer textMeshRenderer
    {
        get
        {
            if (_textMeshRenderer == null)
            {
                _textMeshRenderer = textMesh.GetComponent<MeshRenderer>();
            }
            return _textMeshRenderer;
        }
    }

    public Transform TextTransform
    {
        get
        {
            if (_textTransform == null)
            {
                _textTransform = textMesh.transform;
            }
            return _textTransform;
        }
    }

    public string Text
    {
        get
        {
            return textMesh.text;
        }
        set
        {
            textMesh.text = value;
        }
    }
    public Color TextColor
    {
        get
        {
            // Reading material gives this renderer its own material instance, so colour changes
            // affect only this label.
            return textMeshRenderer.material.GetColor("_Color");
        }
        set
        {
            textMeshRenderer.material.SetColor("_Color", value);
        }
    }

    public override bool Enabled
    {
        get
        {
            return base.Enabled;
        }
        set
        {
            base.Enabled = value;
            textMesh.renderer.enabled = value;
        }
    }

    public Rect CalculateTextRect()
    {
        Bounds bounds = textMeshRenderer.bounds;
        // The bounds' top-left and bottom-right corners are projected to the screen, and their y
        // is flipped so the rect has a top-left origin like the layout rects.
        Vector2 upperLeft = parent.parentCamera.WorldToScreenPoint(bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, 0f));
        upperLeft.y = Screen.height - upperLeft.y;
        Vector2 lowerRight = parent.parentCamera.WorldToScreenPoint(bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, 0f));
        lowerRight.y = Screen.height - lowerRight.y;
        float width = lowerRight.x - upperLeft.x;
        float height = lowerRight.y - upperLeft.y;
        return new Rect(upperLeft.x, upperLeft.y, width, height);
    }
}
