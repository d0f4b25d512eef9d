using System.Collections.Generic;
using UnityEngine;

public class BoomR : MonoBehaviour
{
    /// <summary>
    /// Zhadan sets this list, shared across the cells of one explosive.
    /// </summary>
    public List<GameObject> masters;
    public double atk = 0;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //动画调用
    public void PlayAudio()
    {
        AudioManager.Instance.PlayBoomAudio();
    }
    //动画完攻调用
    public void Remove()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// The masters list is shared by every blast cell of one explosive, so an enemy hit by several
    /// cells takes damage only once.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "Master"&&!masters.Contains(col.gameObject))
        {
            masters.Add(col.gameObject);
            col.transform.GetComponent<BaseMaster>().BeAtk(atk);
        }
    }
}
