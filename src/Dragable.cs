/*
 * While the mouse button is held on this object, each frame it is translated by the x and y offset
 * to the cursor's world position, so it follows the cursor; z is dropped by the Vector2 cast.
 */
using UnityEngine;

public class Dragable : MonoBehaviour
{
    private Vector3 offset;
    private bool isDragging;

    void OnMouseDown()
    {
        isDragging = true;
    }

    void OnMouseUp()
    {
        isDragging = false;
    }

    void Update()
    {
        if (isDragging)
        {
            var cursorPos = (Vector2)(Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position);
            transform.Translate(cursorPos);
        }
    }
}
