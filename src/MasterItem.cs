/*
 * Drives a stationary enemy that shoots while the player is near and dies from the player's hits.
 * Each frame OnAtk sets the firing flag from the distance to PlayerController.Instance, then Fire
 * adds elapsed time and spawns a child bullet once fireSpeed seconds have built up. BeAtk
 * subtracts the player's attack from life and flashes red. At zero life it drops the awardOre ores
 * from OreData at the enemy's tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterItem : MonoBehaviour
{
    public float atk     = 0;
    public SpriteRenderer spriteRenderer;
    public float atkRadius = 0.5f;
    public float fireSpeed = 0.2f;
    public double life = 500;
    public List<int> awardOre = new List<int>();
    public BulletItem bullet;
    bool isFire = false;
    float fireTime = 0;
    Coroutine rColor;
    // Start is called before the first frame update
    void Start()
    {
        
    }
    void Update(){
        OnAtk();
        Fire();
    }
    void OnAtk(){
        float dis = Vector2.Distance(transform.position,PlayerController.Instance.transform.position);
        if(dis < atkRadius){
            isFire = true;
        }else{
            isFire = false;
        }
    }
    void Fire(){
        if(!isFire){
            return;
        }
        // Time adds up only while in range and is kept when the player leaves, so a returning
        // player can be shot sooner than fireSpeed.
        fireTime += Time.deltaTime;
        if(fireTime < fireSpeed){
            return;
        }
        BulletItem _bullet = Instantiate(bullet);
        _bullet.atk = atk;
        _bullet.transform.SetParent(transform,false);
        fireTime = 0;
    }
    public void BeAtk(){
        // A dead monster takes no more hits before it is destroyed, so it pays out once.
        if(life <= 0){
            return;
        }
        life -= PlayerController.Instance.data.GetAtk();
        spriteRenderer.color = Color.red;
        if(life <= 0){
            GetAward();
            Destroy(gameObject);
        }
        // Stopping the earlier flash restarts the 0.2 second timer, so repeated hits keep the
        // sprite red until 0.2 seconds after the last one.
        if(rColor != null){
            StopCoroutine(rColor);
        }
        rColor = StartCoroutine(ResetColor());
    }
    IEnumerator ResetColor(){
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.color = Color.white;
    }
    void GetAward(){
        Vector3Int pos = MapManger.Instance.tilemap.WorldToCell(transform.position);
        for (int i = 0; i < awardOre.Count; i++)
        {
            GameObject obj = OreData.Instance.GetOreById(awardOre[i]);
            obj.transform.position = pos + new Vector3Int(i - (i / awardOre.Count), 0,0);
        }
    }
}
