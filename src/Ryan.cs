/*
 * Moving hazard that keeps the tile grid's record in step with its current cell. Each time its
 * whole-number y changes, it clears the previous cell's record and marks the new one with ore id
 * -1, life 1 and its TopGameObject. It also adds TopGameObject to MapManger.MapLook and restarts a
 * 10 second timer that removes it again. While the player is inside its trigger it damages and
 * knocks them back once per second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Ryan : MonoBehaviour
{
    /// <summary>
    /// Life removed from the player on each one-second hit.
    /// </summary>
    public float shanghai=500;
    public GameObject TopGameObject;
    public bool isTrigger=false;
    /// <summary>
    /// Truncated y from the last check; any change in the truncated value triggers a grid update.
    /// </summary>
    int lastY;
    Coroutine look;
    Coroutine atk;
    public int lastGroupIndex;//上一个图块的下标
    public int lastIndex;//上一个图块的下标
    // Start is called before the first frame update
    void Start()
    {
        // The first SetGroup call marks the starting cell; because lastGroupIndex is still 0 by
        // default, nothing is cleared yet.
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
            // Stops the previous damage loop so that re-entering never runs two loops at once.
            if (atk != null)
            {
                StopCoroutine(atk);
            }
            // The first hit lands immediately, because the loop deals damage before its first
            // wait.
            atk = StartCoroutine(Atk());
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            // The running Atk loop sees this on its next check, up to one second later, and then
            // ends.
            isTrigger = false;
        }
    }

    void ListenY()
    {
        if ((int)transform.position.y != lastY)
        {
            // Guarded so TopGameObject appears in MapLook at most once.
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
    /// StartCoroutine runs this body up to the first yield before returning, so look still holds
    /// the previous timer here. That old timer is stopped, then replaced by the caller's
    /// assignment.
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

    /// <summary>
    /// Example with groupCol 10 and groupRow 20: at y = -23 and x = 4, groupIndex = ceil(2.3) = 3
    /// and index = (23 % 10) * 20 + 4 = 64.
    /// </summary>
    public void SetGroup()
    {
        Vector3 vector3 = transform.position;
        int groupIndex = (int)Mathf.Ceil(-vector3.y / MapManger.Instance.groupCol);
        int columnIndex = (int)vector3.x;
        int index = (int)(-vector3.y % MapManger.Instance.groupCol) * MapManger.Instance.groupRow + columnIndex;
        // Group index 0 counts as no previous cell, so a record in group 0 is never cleared here.
        if (lastGroupIndex > 0)
        {
            //遍历当前组
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].oreId = 0;//矿物id改为空
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].life = 0;//生命值改变为0
            MapManger.Instance.LoadedMapItemAssets[lastGroupIndex].tileItems[lastIndex].ryan = null;//绑定物改为空
        }
    
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].oreId = -1;//矿物id改为基石
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].life = 1;//生命值改变为1
        MapManger.Instance.LoadedMapItemAssets[groupIndex].tileItems[index].ryan = TopGameObject;//绑定物
        // Remembered so the next move can free this cell.
        lastGroupIndex = groupIndex;
        lastIndex = index;
    }

    /// <summary>
    /// Deals damage and an impulse once per second while the player stays inside. Each new entry
    /// stops the previous loop and starts its own.
    /// </summary>
    IEnumerator Atk()
    {
        while (true)
        {
            if (!isTrigger) break;
            PlayerController.Instance.Impulse();
            PlayerController.Instance.SetLife(-shanghai);
            yield return new WaitForSeconds(1f);
        }
    }
}
