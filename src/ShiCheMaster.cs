/*
 * Enemy variant that restarts its firing animation after the base bullet creation and spawns any
 * death prefab at the diePoint object's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShiCheMaster : BaseMaster
{
    public GameObject diePoint;
    public Animator ceAni;
    public override void CreateBullet()
    {
        base.CreateBullet();
        ceAni.Play("Che1",0,0f);
    }
    IEnumerator stopAtk(){
        yield return new WaitForSeconds(1f);
        ceAni.Play("ce1Stand");
    }
    public override void DieAni()
    {
        if(diePrb != null){
           Instantiate(diePrb,diePoint.transform.position,Quaternion.identity);
        }
    }
}
