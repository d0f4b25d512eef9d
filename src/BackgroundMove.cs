using UnityEngine;

public class BackgroundMove : MonoBehaviour
{
    public float BGSpeed;
    public Camera BGCamera;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only X and Y follow the camera.
        var bgPos = (Vector2)BGCamera.transform.position;
        var pos = (Vector2)transform.position;

        pos.x = bgPos.x;
        pos.y = bgPos.y;

        // Assigning a Vector2 sets Z to 0.
        transform.position = pos;
    }
}
