/*
 * Base class for enemies that gives them a chance to drop the HRI prefab where they stand.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

    public GameObject HRI;

    protected void DropHRI()
    {
        // The int Range excludes its upper bound, so drop is 1 to 9 and an item drops one time in
        // nine.
        int drop = Random.Range(1, 10);
        if(drop == 1)
        {
            Instantiate(HRI, transform.position, transform.rotation);
        }
    }
}
