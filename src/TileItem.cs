/*
 * Map tile carrying an ore reference, its ore id and the tile's data asset; CreateOre fills in a
 * starting life in that asset.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class TileItem : Tile
{
    public GameObject ore;
    public GameObject ryan;
    public int oreId;
    public double life = -1;
    public ItemAssets itemAssets;//数据
   
    public void CreateOre()
    {
        // Life 0 means the tile is broken, and -1 means life is not set yet.
        if (itemAssets.life == 0)
        {
            return;
        }
        ore = OreData.Instance.GetOreById(oreId);
        if (ore==null)
        {
            // Tiles with no ore prefab get 100 life, but only when unset.
            if(itemAssets.life==-1)
                itemAssets.life = 100;
            return;
        }
        if (itemAssets.life == -1)
        {
            OreController oreC = ore.GetComponent<OreController>();
            itemAssets.life = oreC.Life;
        }
     
    }
}
