/*
 * Hides the system cursor and moves this UI element to the mouse position every frame. Both
 * methods are virtual, so a subclass can replace them.
 */
using UnityEngine;

public class CrosshairController : MonoBehaviour
{
    protected virtual void Start()
    {
        Cursor.visible = false;
    }

    protected virtual void Update()
    {
        transform.position = Input.mousePosition;
    }
}
