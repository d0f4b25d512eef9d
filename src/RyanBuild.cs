using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Empty Start and FixedUpdate hide the base ones, so this block never marks map cells or follows
/// its movement.
/// </summary>
public class RyanBuild : Ryan
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void FixedUpdate()
    {

    }
}
