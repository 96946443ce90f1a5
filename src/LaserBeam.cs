using UnityEngine;

/// <summary>
/// Beam geometry is rebuilt every frame from this object's transform; width and colour are static
/// so powerups affect every beam at once.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class LaserBeam : MonoBehaviour
{
    LineRenderer lineRenderer;
    public int length;
    public Vector3[] position;
    public static float laserWidth = 0.1f;
    public static Color color = Color.red;
    public float noise = 0.05f;
    public float maxLength = 30f;
    private Transform myTransform;
    private Vector3 offset;
    
    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetWidth(laserWidth, laserWidth);
        lineRenderer.material = new Material(Shader.Find("Sprites/Default"));
        this.myTransform = transform;
        this.offset = new Vector3(0f, 0.25f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        RenderLaser();
        RaycastHit hit;

        // Detect collision with laser and assign collider to hit
        if (Physics.Raycast(transform.position, transform.forward, out hit, maxLength))
        {
            // If a collider was hit, react according to its tag
            if (hit.collider)
            {
                // Walls and doors only shorten the beam; enemies take damage once per frame while
                // the ray stays on them.
                if (hit.collider.tag == "Wall" || hit.collider.tag == "Door")
                {
                    UpdateLength();
                }
                else if (hit.collider.tag == "Enemy_Ranged")
                    hit.collider.gameObject.GetComponent<AIController_Ranged>().Oof(PlayerController.laserDamage);
                else if (hit.collider.tag == "Enemy_Melee")
                    hit.collider.gameObject.GetComponent<AIController_Melee>().Oof(PlayerController.laserDamage);
                else if (hit.collider.tag == "Enemy_Boss")
                    hit.collider.gameObject.GetComponent<AIController_Boss>().Oof(PlayerController.laserDamage);
            }
        }
    }

    void RenderLaser()
    {
        // Length is recomputed before drawing because the position array is reallocated to match
        // the vertex count; drawing with a stale length would index past it.
        UpdateLength();
        UpdateWidth();

        lineRenderer.SetColors(color, color);
        for(int i = 0; i < length; i++)
        {
            // Set position and add some noise to simulate a moving laser
            this.offset.x = myTransform.position.x + (i * myTransform.forward.x) + Random.Range(-noise, noise);
            // Only x and z are set, so every point keeps the 0.25 height from the offset.
            this.offset.z = (i * myTransform.forward.z) + Random.Range(-this.noise, noise) + myTransform.position.z;
            this.position[i] = this.offset;
            // Point 0 is pinned to the emitter so the noise never moves the beam's origin.
            this.position[0] =  myTransform.position;
            
            lineRenderer.SetPosition(i, this.position[i]);
            
        }
    }
    
    
    /// <summary>
    /// With nothing within maxLength the beam is drawn at full length, 30 units giving 32 points.
    /// </summary>
    private void UpdateLength()
    {
        // Get all hit points along the laser
        RaycastHit[] hits =  Physics.RaycastAll(this.myTransform.position, this.myTransform.forward, this.maxLength);

        // The hits come in no set order, so the nearest one is looked for; then the distance is
        // rounded from float to int
        float distance = this.maxLength;
        foreach (RaycastHit hit in hits)
        {
            if (hit.distance < distance)
            {
                distance = hit.distance;
            }
        }
        // The two extra points let the drawn line reach just past the first hit, e.g. a wall 7.4
        // units away rounds to 7 and gives 9 points.
        this.length = (int)Mathf.Round(distance) + 2;
        
        // Set array to the update length amount
        this.position = new Vector3[this.length];

        lineRenderer.SetVertexCount(this.length);
    }

    private void UpdateWidth()
    {
        lineRenderer.SetWidth(laserWidth, laserWidth);
    }
}
