/*
 * Keeps a single GameManager across scene loads: the first one to wake is kept with
 * DontDestroyOnLoad, and any later copy is destroyed during its own Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    static GameManager instance;

    private void Awake()
    {
        if(instance && instance.GetInstanceID() != GetInstanceID())
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
