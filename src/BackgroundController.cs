/*
 * Scrolls this object's material texture sideways over time, and sets Time.timeScale back to 1
 * when it wakes.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    Vector2 offset;

    private void Awake()
    {
        Time.timeScale = 1f;
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The offset grows by 0.05 each second: at 10 s it is 0.5.
        offset = new Vector2(Time.time * 0.05f, 0);
        gameObject.GetComponent<Renderer>().material.mainTextureOffset = offset;
    }
}
