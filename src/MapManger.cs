/*
 * Streams a tile map in vertical groups of groupCol rows by groupRow columns. Every physics step
 * LoadMapItemAssets takes, for each object in MapLook, groups deepIndex-2 to deepIndex; each
 * missing group is read from a saved JSON file on a worker thread or generated with depth-weighted
 * random ore, hazards and an occasional base, then drawn row by row in a coroutine. Groups no
 * longer wanted are saved, their spawned objects destroyed and their cells cleared the same way.
 * LoadedMapItemAssets records which groups are live; buildData counts and stores bases and is
 * saved with the map when focus is lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class MapManger : MonoBehaviour
{

    public GameObject ryan;
    public GameObject skuai;


    public Tilemap tilemap;
    public Tilemap Land;
    /// <summary>
    /// 矿的地图瓦片
    /// </summary>
    public Sprite sprite;
    public Sprite[] sprites;
    public Sprite LandSprite;


    public List<GameObject> Ores = new List<GameObject>();

    /// <summary>
    /// Objects whose depth decides which groups stay loaded; destroyed entries are dropped on the
    /// next scan.
    /// </summary>
    public List<GameObject> MapLook = new List<GameObject>();

    /// <summary>
    /// 当前加载的地图数据
    /// </summary>
    private List<int> loadedMapsGroup = new List<int>();

    /// <summary>
    /// 随机的地图生成
    /// </summary>
    private List<MapItemAssets> mapsGroup = new List<MapItemAssets>();

    
    public List<BuildAllAssets> allBuildPrb=new List<BuildAllAssets>();


    /// <summary>
    /// 一组地图数量
    /// </summary>
    public int groupRow = 40;
    /// <summary>
    /// 多少组
    /// </summary>
    public int groupCol = 10;

    public static MapManger Instance;

    public CompositeCollider2D compositeCollider2D;

    public GameObject BoomAniPrb;

    private int nowGroupIndex;
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        LoadBuildJsonData();
        // The player is the first object the map streams around.
        MapLook.Add(PlayerController.Instance.gameObject);
    }

    void Update()
    {
    }

    private void FixedUpdate()
    {
        // Load and unload checks run every physics step; groups already loaded are skipped, so
        // only new groups are built.
        LoadMapItemAssets();
    }

    /// <summary>
    /// Keyed by group index. A group gets an empty placeholder as soon as loading starts, so later
    /// steps do not start it twice, and the drawing and clearing coroutines check this key to stop
    /// when the group is unloaded or loaded again.
    /// </summary>
    public Dictionary<int, MapItemAssets> LoadedMapItemAssets = new Dictionary<int, MapItemAssets>();

    /// <summary>
    /// Walks one group's cells: rows from groupCol*(groupIndex-1) up to the next group, e.g. group
    /// 3 with groupCol 10 gives rows 20 to 29, each over columns 0 to groupRow-1, waiting one
    /// physics step after each row. A false from the callback ends the walk at once.
    /// </summary>
    IEnumerator MapsDeal(int groupIndex, Func<int, int, bool> callback)
    {

        int row = groupRow;//列
        int col = groupCol;//行
        int topx = col * (groupIndex - 1);
        col = col + topx;
        for (int j = topx; j < col; j++)
        {
            for (int i = 0; i < row; i++)
            {
                if (!callback(j, i))
                {
                    yield break;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// 特定创建区块
    /// </summary>
    public TileItem CreateMapById(int id)
    {
        // A new tile asset for the given ore id with the ore sprite; life and itemAssets are left
        // to the caller.
        TileItem tile = ScriptableObject.CreateInstance<TileItem>();
        tile.oreId = id;
        tile.sprite = sprite;
        return tile;
    }

    /// <summary>
    /// 设置地图瓦片
    /// </summary>
    public void SetTile(Vector3Int vector3Int, TileItem tile)
    {
        if (tile != null)
        {
            // Offset by half a cell to get the cell centre in the tilemap's local space.
            Vector3 pos = tilemap.CellToLocalInterpolated(vector3Int + new Vector3(.5f, .5f, 0f));

            if (tile.ore != null)
            {
                // The ore object is told its cell and moved onto its centre.
                OreController oreController = tile.ore.GetComponent<OreController>();

                oreController.vector3Int = vector3Int;
                tile.ore.transform.position = pos;
            }
            // -1 and -2 mark hazard cells: the ryan or skuai prefab is spawned at the centre and
            // the cell is left empty.
            if (tile.itemAssets.oreId == -1)
            {
                GameObject debuffItem = GameObject.Instantiate(ryan);
                debuffItem.transform.position = pos;
                tilemap.SetTile(vector3Int, null);
                return;
            }
            else if (tile.itemAssets.oreId == -2)
            {
                GameObject debuffItem = GameObject.Instantiate(skuai);
                debuffItem.transform.position = pos;
                tilemap.SetTile(vector3Int, null);
                return;
            }
            else if (tile.itemAssets.oreId < -1000)
            {
                //基地
                int _id = -1000 - tile.itemAssets.oreId;
                // Ids below -1000 carry a base id, e.g. -1003 gives 3; the building goes at the
                // cell corner, sits beside the map under its parent, and is stored in ryan so
                // unloading destroys it.
                LoneBuild build = GameObject.Instantiate(LoadBuild(_id), pos - new Vector3(0.5f, 0.5f, 0), Quaternion.identity);
                build.buildId = _id;
                build.transform.SetParent(transform.parent);
                tile.itemAssets.ryan = build.gameObject;
                return;
            }
        }

        // Reached for ordinary tiles and for null, which clears the cell.
        tilemap.SetTile(vector3Int, tile);
    }


    /// <summary>
    /// Uses the saved base record's buildIndex when there is one; otherwise prefab 0 for ids up to
    /// 1 and prefab 1 above.
    /// </summary>
    public LoneBuild LoadBuild(int buildId)
    {

        MasterBuildData _buildData = GetBuildData(buildId);
        if (_buildData!=null)
        {
            return allBuildPrb[_buildData.buildIndex].build;
        }

       int index= 0;
        if (buildId>1)
        {
            index = 1;
        }
        return allBuildPrb[index].build;
    }





    /// <summary>
    /// Same lookup as LoadBuild but with its own fallback: 1 or less gives 1, 2 gives 2, 3 gives 3,
    /// 4 gives 4, 5 gives 2, 6 gives 3, above 6 gives 0.
    /// </summary>
    public int GetBuildIndex(int buildId)
    {
        MasterBuildData _buildData = GetBuildData(buildId);
        if (_buildData!=null)
        {
           return _buildData.buildIndex;

        }
        int index = 0;
        if (buildId <= 1)
        {
            index = 1;
        }
        else if (buildId <= 2)
        {
            index = 2;
        }
        else if (buildId <= 3)
        {
            index = 3;
        }
        else if (buildId <= 4)
        {
            index = 4;
        }
        else if (buildId <= 5)
        {
            index = 2;

        }
        else if (buildId <= 6)
        {
            index = 3;
        }
        return index;
    }

    /// <summary>
    /// 设置出生怪
    /// </summary>
    public void SetMaster(Vector3Int vector3Int)
    {
        // Spawns a random master only on a roll of 0, a 1 in 10000 chance, half a cell right of
        // the cell's corner.
        int itemId = UnityEngine.Random.Range(0, 10000);
        if (itemId < 1)
        {
            MasterItem master = GameObject.Instantiate(MasterManeger.Instance.masters[UnityEngine.Random.Range(0, MasterManeger.Instance.masters.Count)]);
            Vector3 pos = vector3Int;
            pos.x += 0.5f;
            master.transform.position = pos;
        }
    }

    /// <summary>
    /// 创建随机的地图
    /// </summary>
    public Tile CreateRandMap()
    {
        // A plain tile with the ore sprite; no oreId is set here.
        TileItem tile = ScriptableObject.CreateInstance<TileItem>();
        tile.sprite = sprite;
        return tile;
    }


    /// <summary>
    /// 随机生产矿
    /// </summary>
    public TileItem CreateRandMapByDeep(int deep)
    {
        int oreId = 0;

        // Each ore i gets a centre depth i*max/oreNum and a weight of overSpace minus its distance
        // from deep, kept only if positive. With 4 ores, max 5000 and overSpace 800, centres are
        // 0, 1000, 2000 and 3000, and deep 1500 gives indices 1 and 2 weight 300 each.
        int oreNum = OreData.Instance.ores.Count + 1;

        int deepNum = 0;

        Dictionary<int, int> _openMap = new Dictionary<int, int>();

        for (int i = 0; i < oreNum-1; i++)
        {
            int _deep = i * max / oreNum;

            int num = overSpace - Mathf.Abs(_deep - deep);

            if (num > 0)
            {
                deepNum += num;
                _openMap.Add(i, num);
            }
        }

        // Only a quarter of cells get an ore; the rest, and any depth with no positive weight,
        // stay at oreId 0.
        if (UnityEngine.Random.Range(0,100)< 25)
        {
            //控制区域
            int rand = UnityEngine.Random.Range(0, deepNum);
             deepNum = 0;

            // Cumulative weights pick the ore; in the example above a roll below 300 gives oreId
            // 2, otherwise 3.
            foreach (var item in _openMap.Keys)
            {
                deepNum += _openMap[item];
                if (rand < deepNum)
                {
                    oreId = item + 1;
                    break;
                }
            }
        }
        return CreateMapById(oreId);
    }

    /// <summary>
    /// 应用退出
    /// </summary>
    /// <param name="focus"></param>
    public void OnApplicationFocus(bool focus)
    {
        // Losing focus saves every loaded group and the base data.
        if (!focus)
        {
            SaveMapItemAssets();
            SaveBuildJsonData();
        }
    }

    public IEnumerator LoadAsync(string pathName, Action<MapItemAssets> callback)
    {
        // The file is read on a worker thread and the callback is queued back to the main thread,
        // where Unity objects may be used; the coroutine itself ends after one frame without
        // waiting.
        Loom.RunAsync(() =>
        {
            var save = JsonUtil.instance.Load<MapItemAssets>(pathName);
            Loom.QueueOnMainThread(() =>
            {
                callback(save);
            });
        });

        yield return null;
    }

    /// <summary>
    /// 地图数据的载入和卸载
    /// </summary>
    public void LoadMapItemAssets()
    {
        //把所有主角镜头里的地图都加载出来-生成

        List<int> loadIndex = new List<int>();
        for (int i = 0; i < MapLook.Count; i++)
        {

            if (MapLook[i] == null)
            {
                // RemoveAt(i--) keeps the loop from skipping the next entry.
                MapLook.RemoveAt(i--);
                continue;
            }

            // With groupCol 10, y -25 gives ceil(2.5)+1 = 4, so groups 2, 3 and 4 are wanted; y 0
            // gives 1, and groups 0 and -1 are skipped.
            int deepIndex = Mathf.CeilToInt((-MapLook[i].transform.position.y) / groupCol) + 1;

            if (deepIndex <= 0)
            {
                // Any object with deepIndex 0 or less, e.g. y 15 gives ceil(-1.5)+1 = 0, ends the
                // whole call, so nothing is loaded or unloaded that step.
                return;
            }
            for (int j = deepIndex - 2; j <= deepIndex; j++)
            {
                if (j > 0)
                {
                    loadIndex.Add(j);
                }
            }

        }
        // Loading comes before unloading, and unloading keeps every group in loadIndex, so a group
        // wanted by any object stays.
        _LoadOrCreateMap(loadIndex);
        RemoveMapItemAssets(loadIndex);
    }

    /// <summary>
    /// 生成或者加载地图
    /// </summary>
    /// <param name="loadIndex"></param>
    void _LoadOrCreateMap(List<int> loadIndex)
    {
        for (int i = 0; i < loadIndex.Count; i++)
        {
            if (!this.LoadedMapItemAssets.ContainsKey(loadIndex[i]))
            {
                // Groups are saved and found under this name plus the group index.
                string path = "Maps_mapto" + loadIndex[i];

                MapItemAssets assets = new MapItemAssets();
                LoadedMapItemAssets.Add(loadIndex[i], assets);
                if (!JsonUtil.instance.isFile(path))
                {
                    //生成地图
                    for (int j = 0; j < groupCol; j++)
                    {
                        for (int k = 0; k < groupRow; k++)
                        {
                            // The cell's depth for ore and difficulty, e.g. group 3, row 2 gives
                            // 32 with groupCol 10; cells are appended row by row, so row j column
                            // k sits at j*groupRow+k.
                            int deepIndex = loadIndex[i] * groupCol + j;
                            ItemAssets item = new ItemAssets();
                            var titem = this.CreateRandMapByDeep(deepIndex);
                            item.oreId = titem.oreId;
                            item.life = titem.life;
                            titem.itemAssets = item;
                            titem.CreateOre();
                            // Life is raised by 20%, 30% or 50% beyond depths 500, 1000 and 2000.
                            if (deepIndex > 2000)
                            {
                                item.life *= 1.5f;
                            }
                            else if (deepIndex > 1000)
                            {
                                item.life *= 1.3f;
                            }
                            else if (deepIndex > 500)
                            {
                                item.life *= 1.2f;
                            }
                            // Beyond depth 100 each cell has a 3 in 1000 chance of becoming a -1
                            // hazard and another 3 in 1000 of a -2 hazard, both with life 1.
                            if (deepIndex > 100)
                            {
                                int itemId = UnityEngine.Random.Range(0, 1000);
                                if (itemId < 3)
                                {
                                    item.oreId = -1;
                                    item.life   =1;
                                }
                                else if (itemId < 6)
                                {
                                    item.oreId = -2;
                                    item.life = 1;
                                }
                            }

                            assets.groupIndex = loadIndex[i];
                            assets.tileItems.Add(item);
                        }

                    }


                   // Bases depend on the group's top depth: the fixed depths listed below, or any
                   // depth above 20 where depth - 20 is a multiple of 200, e.g. 620 or 820.
                   int topDeep = loadIndex[i] * groupCol;//加载的第几组土
                    //加载基地
                    Debug.Log("topDeep:"+ topDeep);
                    bool isBuild = false;
                    switch (topDeep)
                    {
                        case 60:
                        case 120:
                        case 220:
                        case 420:
                        case 1020:
                        case 2000:
                        case 5000:
                            {
                                isBuild = true;
                            }//地下基地
                            break;
                        default:
                            {
                                int  topDeep2 = (topDeep - 20) % 200;
                                if (topDeep > 20 && topDeep2 == 0)
                                {
                                    isBuild = true;
                                }
                            }//地面基地
                         
                            break;

                    }

                    if (isBuild && UnityEngine.Random.Range(0, 1000) <= 1000)
                    {
                        // idIndex is raised first, so each base gets a new id from 1 up and -1000
                        // - id stays below -1000.
                        buildData.idIndex++;
                        MasterBuildData masterBuildData = new MasterBuildData();
                        masterBuildData.buildId = buildData.idIndex;
                        // The listed depths choose a fixed prefab index; other depths use 2.
                        if (topDeep == 60)
                        {
                            masterBuildData.buildIndex = 0;
                        }
                        else if (topDeep == 120)
                        {
                            masterBuildData.buildIndex = 1;
                        }
                        else if (topDeep == 220)
                        {
                            masterBuildData.buildIndex = 2;
                        }
                        else if (topDeep == 420)

                        {
                            masterBuildData.buildIndex = 3;
                        }
                        else if  (topDeep == 1020)
                        {
                            masterBuildData.buildIndex = 4;
                        }
                        else if (topDeep == 2000)
                        {
                            masterBuildData.buildIndex = 2;
                        }
                        else if (topDeep == 5000)
                        {
                            masterBuildData.buildIndex = 3;
                        }
                        else
                        {
                            masterBuildData.buildIndex = 2;
                        }
                        buildData.masterBuilds.Add(masterBuildData);

                        // The prefab is spawned only to read its size and is destroyed once the
                        // cells are set.
                        LoneBuild loneBuild = GameObject.Instantiate(allBuildPrb[masterBuildData.buildIndex].build);
                        loneBuild.transform.SetParent(transform.parent);
                        int _width = loneBuild.GetWidth();
                        int _height = loneBuild.GetHeight();
                        // A random start column keeps the base inside the row, e.g. groupRow 40
                        // and width 6 give a start from 0 to 33.
                        int spCol = groupRow - _width;
                        int rSpCol = UnityEngine.Random.Range(0, spCol);

                        // The covered cells, _height rows from the group's first row, get life 0
                        // so they are not drawn.
                        for (int j = 0; j < _height; j++)
                        {
                            for (int i2 = rSpCol; i2 < _width + rSpCol; i2++)
                            {
                                //填充数据
                                int index = j * groupRow + i2;
                                assets.tileItems[index].oreId = 0;
                                assets.tileItems[index].life = 0;
                            }
                        }
                        // The top-left covered cell holds the base marker, with life 1 so
                        // DrawMapsGroup draws it and SetTile spawns the building.
                        assets.tileItems[rSpCol].oreId = -1000 - buildData.idIndex;
                        assets.tileItems[rSpCol].life =1;
                        Destroy(loneBuild.gameObject);
                       
                    }

                    //绘制
                    DrawMapsGroup(assets);
                }
                else
                {
                    //找到地图
                    this.StartCoroutine(LoadAsync(path, (MapItemAssets _mapItemAssets) =>
                    {
                        // The placeholder is replaced by the loaded data under its saved group
                        // index.
                        LoadedMapItemAssets[_mapItemAssets.groupIndex] = _mapItemAssets;
                        DrawMapsGroup(_mapItemAssets);
                    }));

                }
            }
        }
    }

    /// <summary>
    /// Draws a group's stored cells through MapsDeal; it stops early if the group is unloaded
    /// before it finishes.
    /// </summary>
    public void DrawMapsGroup(MapItemAssets mapItemAssets)
    {
        if (mapItemAssets == null)
        {
            return;
        }
        int groupIndex = mapItemAssets.groupIndex;
        this.StartCoroutine(this.MapsDeal(groupIndex, (j, i) =>
        {
            if (!LoadedMapItemAssets.ContainsKey(groupIndex))
            {
                return false;
            }

            // Row j maps to tile y -j-1, so row 0 is y -1.
            Vector3Int vector3Int = new Vector3Int(i, -j - 1, 0);

            // On the first row an existing Land tile is kept as is.
            if ((j == 0) && Land.GetTile(vector3Int)!=null)
            {
                return true;
            }

            // Cells are stored row by row, so row j column i is groupRow*(j%groupCol)+i, e.g. row
            // 23 column 5 gives 125 with 40 by 10.
            TileItem item = CreateMapById(mapItemAssets.tileItems[groupRow * (j % groupCol) + i].oreId);
            item.life = mapItemAssets.tileItems[groupRow * (j % groupCol) + i].life;
            item.itemAssets = mapItemAssets.tileItems[groupRow * (j % groupCol) + i];
            item.CreateOre();

            // Filled cells and cells with life 0, such as those covered by a base, are skipped.
            if (tilemap.GetTile(vector3Int) == null && item.itemAssets.life > 0)
              {
                    // Row 0 uses the surface sprite; rows past 500 and 1000 switch sprites, the
                    // later check winning.
                    if (j == 0)
                    {
                        item.sprite = LandSprite;
                    }
                    if (j > 500)
                    {
                        item.sprite = sprites[1];
                    }
                    if (j > 1000)
                    {
                        item.sprite = sprites[2];
                    }

                    SetTile(vector3Int, item);
              }

            return true;
          }));
    }


    /// <summary>
    /// 保存地图数据
    /// </summary>
    public void SaveMapItemAssets()
    {
        foreach (var item in LoadedMapItemAssets.Keys)
        {
            LoadedMapItemAssets[item].SaveAsset();
        }
    }


    /// <summary>
    /// 删除多余的地图
    /// </summary>
    public void RemoveMapItemAssets(List<int> loadIndex)
    {

        // Keys are copied first because entries are removed inside the loop.
        List<int> keys = new List<int>(LoadedMapItemAssets.Keys);
        for (int l = 0; l < keys.Count; l++)
        {
            int key = keys[l];
            if (!loadIndex.Contains(key))
            {
                for (int h = 0; h < LoadedMapItemAssets[key].tileItems.Count; h++)
                {
                    // Objects stored in ryan, such as bases, are destroyed with their group.
                    if (LoadedMapItemAssets[key].tileItems[h].ryan != null)
                    {
                        GameObject.Destroy(LoadedMapItemAssets[key].tileItems[h].ryan);

                    }
                }
                // Saved before removal so changes survive a later reload.
                LoadedMapItemAssets[key].SaveAsset();
                LoadedMapItemAssets.Remove(key);



                this.StartCoroutine(this.MapsDeal(key, (j, i) =>
                {
                    // If the group was loaded again meanwhile, clearing stops so the new drawing
                    // is not erased.
                    if (LoadedMapItemAssets.ContainsKey(key))
                    {
                        return false;
                    }
                    Vector3Int vector3Int = new Vector3Int(i, -j - 1, 0);

                    if (tilemap.GetTile(vector3Int))
                    {
                        TileItem tileItem = (TileItem)tilemap.GetTile(vector3Int);
                        if (tileItem)
                        {
                            if (tileItem.ore!=null)
                            {
                                // Ore objects are handed to OreData for removal before the cell is
                                // cleared.
                                OreData.Instance.Remove(tileItem.ore);
                            }
                        }
                        SetTile(vector3Int, null);
                    }

        
                    return true;
                }));
            }
        }
    }




    #region Build数据
    public BuildData buildData=new BuildData();
    private string buildPath = "Map_Builds";

    public void LoadBuildJsonData()
    {
        if (JsonUtil.instance.isFile(buildPath))
        {
            // Without a saved file the empty BuildData from the field initialiser is kept.
            this.buildData = JsonUtil.instance.Load<BuildData>(buildPath);
            
        }
    }
    public void SaveBuildJsonData()
    {
        Debug.Log("SaveBuildJsonData");
        JsonUtil.instance.Save(buildPath, this.buildData);
    }

    /// <summary>
    /// 获取建筑配置
    /// </summary>
    public MasterBuildData GetBuildData(int buildId)
    {
        // Linear search by id; null when no record exists, which LoadBuild and GetBuildIndex
        // answer with their fallbacks.
        for (int i = 0; i < buildData.masterBuilds.Count; i++)
        {
            if (buildData.masterBuilds[i].buildId == buildId)
            {
                return buildData.masterBuilds[i];
            }
        }
        return null;
    }
    #endregion

    private int seed = 9955995;

    /// <summary>
    /// Depth distance within which an ore still gets weight in CreateRandMapByDeep.
    /// </summary>
    private int overSpace = 800;

    //生成上限

    private int max = 5000;
}

[Serializable]
public class MasterBuildData
{
    /// <summary>
    /// 基地id
    /// </summary>
    public int buildId;
   /// <summary>
   /// 基地序列
   /// </summary>
    public int buildIndex;
    /// <summary>
    /// 怪物是否被生成过了<包含死的>
    /// </summary>
    public bool isInit;

    /// <summary>
    /// 怪的状态，存活还是死亡
    /// buildIndex=0 怪的状态，存活还是死亡所以是数量就是构造物怪的生成数量
    /// </summary>
    public List<bool> masters= new List<bool>();

}
