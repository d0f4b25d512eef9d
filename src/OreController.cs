using UnityEngine;

public class OreController : MonoBehaviour
{
    /// <summary>
    /// Hit points of this ore block, starting at 100.
    /// </summary>
    public int Life = 100;

    public GoodsItemAssets item;
    public SpriteRenderer spriteRenderer;
    public Vector3Int vector3Int;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any renderer set in the inspector. SetSprite called before Start uses the
        // inspector value.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetSprite(Sprite sprite)
    {
        spriteRenderer.sprite = sprite;
    }
}
