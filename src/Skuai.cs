/*
 * Moving block that mirrors Ryan's grid tracking without dealing damage. Each time its
 * whole-number y changes, it clears the old cell's record and marks the new one with ore id -2,
 * life 1 and its TopGameObject. It also adds TopGameObject to MapManger.MapLook for 10 seconds
 * after the latest move. Player contact only toggles isTrigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Skuai : MonoBehaviour
{

    public GameObject TopGameObject;
    public bool isTrigger = false;
    int lastY;
    Coroutine look;
    public int lastGroupIndex;//上一个图块的下标
    public int lastIndex;//上一个图块的下标
    // Start is called before the first frame update
    void Start()
    {
        // The starting cell is marked without clearing anything, since lastGroupIndex starts at 0.
        lastY = (int)transform.position.y;
        SetGroup();
        look = StartCoroutine(RemoveLook());
    }
    // Update is called once per frame
    void Update()
    {

    }
    void FixedUpdate()
    {
        ListenY();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            isTrigger = true;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            isTrigger = false;
        }
    }

    /// <summary>
    /// Only a change in truncated y counts, so sideways motion never updates the grid here.
    /// </summary>
    void ListenY()
    {
        if ((int)transform.position.y != lastY)
        {
            if (!MapManger.Instance.MapLook.Contains(TopGameObject))
            {
                MapManger.Instance.MapLook.Add(TopGameObject);
            }
            SetGroup();
            lastY = (int)transform.position.y;

            look = StartCoroutine(RemoveLook());
        }
    }
    /// <summary>
    /// Runs synchronously up to the yield, so it stops the old timer before the caller stores this
    /// new one in look.
    /// </summary>
    IEnumerator RemoveLook()
    {
        if (look != null)
        {
            StopCoroutine(look);
        }
        yield return new WaitForSeconds(10);
        if (MapManger.Instance.MapLook.Contains(TopGameObject))
        {
            MapManger.Instance.MapLook.Remove(TopGameObject);
        }
    }

    public void SetGroup()
    {
        Vector3 vector3 = transform.position;
        // Group is ceil(-y / groupCol); the cell index is the row within the group times groupRow
        // plus the truncated x.
        int groupIndex = (int)Mathf.Ceil(-vector3.y / MapManger.Instance.groupCol);
        int columnIndex = (int)vector3.x;
        int index = (int)(-vector3.y % MapManger.Instance.groupCol) * MapManger.Instance.groupRow + columnIndex;
        // A previous group index of 0 is treated as no previous cell.
        if (lastGroupIndex > 0)
        {
            //遍历当前组
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].oreId = 0;//矿物id改为空
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].life = 0;//生命值改变为0
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].ryan = null;//绑定物改为空
        }
        // -2 marks this block's cell, where Ryan uses -1.
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].oreId = -2;//矿物id改为基石
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].life = 1;//生命值改变为1
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].ryan = TopGameObject;//绑定物
        lastGroupIndex = groupIndex;
        lastIndex = index;
    }
}
