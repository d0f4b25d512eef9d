using UnityEngine;

/// <summary>
/// Ground raycast helper; FixedUpdate is empty, so CreateRay is never reached from this class.
/// </summary>
public class Equip : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void FixedUpdate()
    {
    }
    /// <summary>
    /// 创建射线
    /// </summary>
    void CreateRay()
    {
        // Casts one unit to the right from a point one unit left of the object, on the Ground
        // layer only.
        Raycast(
            new Vector2(-1, 0),
            new Vector2(1, 0),
            1,
            LayerMask.GetMask("Ground")
            );
    }
    /// <summary>
    /// 创建射线
    /// </summary>
    /// <param name="offset">偏移</param>
    /// <param name="rayDirection">朝向</param>
    /// <param name="length">长度</param>
    /// <param name="layer">层次</param>
    RaycastHit2D Raycast(Vector2 offset, Vector2 rayDirection, float length, LayerMask layer)
    {
        Vector2 pos = transform.position;
        RaycastHit2D hit = Physics2D.Raycast(pos + offset, rayDirection, length, layer);
        // Draws the ray in the Scene view for debugging.
        Debug.DrawRay(pos + offset, rayDirection * length);
        return hit;
    }



}
