/*
 * Replaces the enemy's Start, Update and FixedUpdate with its own, so it sets full life with no
 * knockback and never walks, aims or fires by itself, while hits still go through BeAtk. On death
 * it also spawns each ore listed in awardOre at its position with a rotation-frozen Rigidbody2D.
 */
using System.Collections.Generic;
using UnityEngine;


public class BoxMaster : BaseMaster
{
  
    private void Start()
    {
        this.beAtkForce = 0;

        this.life = this.maxLife;
        
    }
    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
    }
    public List<int> awardOre = new List<int>();

    public override void DieAni()
    {
        base.DieAni();
        GetAward();
    }

    void GetAward()
    {
        for (int i = 0; i < awardOre.Count; i++)
        {
            var ore = OreData.Instance.GetOreById(awardOre[i]);
            var body = ore.AddComponent<Rigidbody2D>();
            body.freezeRotation = true;
         ore.transform.position =   transform.position;

        }
  
    }
}
