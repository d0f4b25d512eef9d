/*
 * Spawns enemies from a prefab list at this object's position and parents each one here, so the
 * child count gives the number alive. A coroutine creates count enemies spread over time seconds.
 * With isShuaxing set, it first waits a random delay and then starts itself again without end.
 * Prefabs are taken in turn, or at random when isRand is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterMather : MonoBehaviour
{
    public int count = 1;
    public float time = 1;
    public List<BaseMaster> allMaster = new List<BaseMaster>();
    public bool open = false;
    public bool isRand = false;
    public bool isShuaxing = false;
    public float shuaxingMinTime = 0;
    public float shuaxingMaxTime = 0;
    public GameObject follow;
    int masterIndex = 0;
    // Start is called before the first frame update
    void Start()
    {
        if(open){
            StartCreate();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void StartCreate(){
        StartCoroutine(_CreateMaster());
    }
    IEnumerator _CreateMaster(){
        if(isShuaxing){
            yield return new WaitForSeconds(Random.Range(shuaxingMinTime,shuaxingMaxTime));
        }
        for (int i = 0; i < count; i++)
        {
            CreateMaster();
            // The wait is time divided by count: time 1 and count 4 space enemies 0.25 seconds
            // apart.
            yield return new WaitForSeconds(time / count);
        }
        if(isShuaxing){
            StartCoroutine(_CreateMaster());
        }
    }
    void CreateMaster(){
        if(isRand){
            masterIndex = Random.Range(0,allMaster.Count);
        }
        BaseMaster master = Instantiate(allMaster[masterIndex],transform.position,Quaternion.identity);
        master.follow = follow;
        master.transform.SetParent(transform);
        //修改一下攻击范围
        master.atkRadius -=  Random.Range(0,(master.atkRadius / 5));
        masterIndex ++;
        if(masterIndex >= allMaster.Count){
            masterIndex = 0;
        }
    }
    public int GetMasterLifeCount(){
        return transform.childCount;
    }
}
