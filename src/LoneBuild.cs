/*
 * Links a placed build's MasterMather components to saved MasterBuildData fetched from MapManger
 * by buildId. On first load every one is flagged alive; after that, only those still flagged start
 * creating and follow the player. Every five seconds the flags are refreshed from each one's
 * living count, so one with none left stays off the next time the data is used. Width and height
 * come from the local tilemap bounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[System.Serializable]
public class BuildData
{
    public int idIndex;
    public List<MasterBuildData> masterBuilds = new List<MasterBuildData>();
}

public class LoneBuild : MonoBehaviour
{
    public List<MasterMather> masterMathers = new List<MasterMather>();
    public MasterBuildData data;

    public int buildId;
    public int width;
    public int height;

    private Tilemap tilemap;
    public Tilemap localTilemap;

    // Start is called before the first frame update
    void Start()
    {
        tilemap = MapManger.Instance.tilemap;
        data = MapManger.Instance.GetBuildData(buildId);
        if (!data.isInit)
        {
            InitMaster();
        }

        Init();
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void Init()
    {
        for (int i = 0; i < masterMathers.Count; i++)
        {
            // data.masters is index-aligned with masterMathers, so both lists must keep the same
            // order and length.
            if (data.masters[i])
            {
                masterMathers[i].follow = PlayerController.Instance.gameObject;
                masterMathers[i].StartCreate();
            }
        }

        StartCoroutine(_UpdateData());
    }

    private void InitMaster()
    {
        Debug.Log("InitMaster");
        data.isInit = true;
        for (int i = 0; i < masterMathers.Count; i++)
        {
            data.masters.Add(true);
        }
    }

    public void UpdateData()
    {
        for (int i = 0; i < masterMathers.Count; i++)
        {
            data.masters[i] = masterMathers[i].GetMasterLifeCount() > 0 ? true : false;
        }   
    }

    private IEnumerator _UpdateData()
    {
        yield return new WaitForSeconds(5f);
        UpdateData();
        // The coroutine restarts itself, so the refresh repeats every five seconds for as long as
        // the component runs it.
        StartCoroutine(_UpdateData());

    }

    public int GetWidth()
    {
        var l = localTilemap.localBounds;
        width = (int)(l.max.x - l.min.x);
        return width;
    }

    public int GetHeight()
    {
        var l = localTilemap.localBounds;
        height = (int)(l.max.y - l.min.y);
        return height;
    }
}
