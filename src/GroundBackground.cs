/*
 * Keeps a background sprite centred on BGCamera after each frame, but never above y -7.5; only
 * while it sits at or below that limit does it pass the player's rigidbody position to the
 * material's _ScrollX and _ScrollY.
 */
using UnityEngine;

public class GroundBackground : MonoBehaviour
{
    public Camera BGCamera;
    public Material material;
    // Start is called before the first frame update
    void Start()
    {
        this.material = this.GetComponent<SpriteRenderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
   
    }

    void LateUpdate()
    {
        Vector3 pos= BGCamera.transform.position;
        Vector3 BGPos = transform.position;
        BGPos.x = pos.x;
        BGPos.y = pos.y;
        transform.position = BGPos;
        Vector3 sitePos = transform.position;
        // Example: camera at y -3 puts the sprite at -7.5 and leaves the scroll values as they
        // were for that frame.
        if (sitePos.y>-7.5f)
        {
            sitePos.y =-7.5f;
            transform.position = sitePos;
        }
        else
        {
            material.SetFloat("_ScrollX",PlayerController.Instance.rBody.position.x );
            material.SetFloat("_ScrollY",PlayerController.Instance.rBody.position.y );
        }
    }
}
