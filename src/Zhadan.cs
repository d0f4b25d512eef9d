/*
 * Bomb that waits 5 seconds and then blasts a pattern of cells around its own cell. ZhaDan hits
 * the cell and its four neighbours; C4 also hits the rest of a 5x5 square except its four corners,
 * 21 cells in all. Each blast spawns a BoomR animation and damages the tile there. The player is
 * hurt only if standing in a blasted cell. The bomb stays in MapManger.MapLook from Start until it
 * explodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;
public class Zhadan : MonoBehaviour
{
    /// <summary>
    /// One list is shared by every BoomR this bomb spawns, so each enemy is damaged at most once
    /// per bomb.
    /// </summary>
    public List<GameObject> masters = new List<GameObject>();
    /// <summary>
    /// Damage dealt to each tile, enemy and the player.
    /// </summary>
    public double atk = 800;
    public BoomType boomType;
    public enum BoomType
    {
        ZhaDan,C4
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(BaoZha());
        MapManger.Instance.MapLook.Add(gameObject);
    }
    // Update is called once per frame
    void Update()
    {

    }
    IEnumerator BaoZha()
    {
        yield return new WaitForSeconds(5f);
        // The cell is taken once, after the delay, so the bomb's position at that moment decides
        // the pattern.
        Vector3Int vector = MapManger.Instance.tilemap.WorldToCell(transform.position);

        Boom(vector);
        Boom(vector + new Vector3Int(1, 0, 0));
        Boom(vector + new Vector3Int(-1, 0, 0));
        Boom(vector + new Vector3Int(0, 1, 0));
        Boom(vector + new Vector3Int(0, -1, 0));

        if (boomType == BoomType.C4)
        {
            Boom(vector + new Vector3Int(-1, 2, 0));
            Boom(vector + new Vector3Int(0, 2, 0));
            Boom(vector + new Vector3Int(1, 2, 0));
            Boom(vector + new Vector3Int(-2, 1, 0));
            Boom(vector + new Vector3Int(-1, 1, 0));
            Boom(vector + new Vector3Int(1, 1, 0));
            Boom(vector + new Vector3Int(2, 1, 0));
            Boom(vector + new Vector3Int(-2, 0, 0));
            Boom(vector + new Vector3Int(2, 0, 0));
            Boom(vector + new Vector3Int(-2, -1, 0));
            Boom(vector + new Vector3Int(-1, -1, 0));
            Boom(vector + new Vector3Int(1, -1, 0));
            Boom(vector + new Vector3Int(2, -1, 0));
            Boom(vector + new Vector3Int(-1, -2, 0));
            Boom(vector + new Vector3Int(0, -2, 0));
            Boom(vector + new Vector3Int(1, -2, 0));
        }




        // Removed just before destruction so MapLook never keeps a destroyed bomb.
        MapManger.Instance.MapLook.Remove(gameObject);
        Destroy(gameObject);

    }
    void Boom(Vector3Int vector3Int)
    {
        // Adding 0.5 on x and y centres the animation on the cell, assuming one-unit cells.
        BoomR boomR = Instantiate(MapManger.Instance.BoomAniPrb, vector3Int + new Vector3(0.5f, 0.5f), Quaternion.identity).GetComponent<BoomR>();
        boomR.atk = atk;
        boomR.masters = masters;
        TileItem tileItem = (TileItem)MapManger.Instance.tilemap.GetTile(vector3Int);
        if (tileItem)
        {
            // Example: 800 damage to a tile with 500 life leaves -300, which is clamped to 0 and
            // the tile is removed.
            tileItem.itemAssets.life -= atk;
            // At 0 or below the tile is broken and removed.
            if (tileItem.itemAssets.life <= 0)
            {
                tileItem.itemAssets.life = 0;
                MapManger.Instance.SetTile(vector3Int, null);
            }
        }
        Vector3Int v3 = MapManger.Instance.tilemap.WorldToCell(PlayerController.Instance.transform.position);
        // Compares x and y only; the player takes this cell's damage once, since they occupy one
        // cell.
        if (v3.x == vector3Int.x && v3.y == vector3Int.y)
        {
            PlayerController.Instance.SetLife(-(float)atk);
            PlayerController.Instance.Impulse();
        }
    }
}
