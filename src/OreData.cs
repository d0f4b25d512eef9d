/*
 * Hands out pooled ore objects set up from an ore table and takes them back. GetOreById turns an
 * id into a table entry, reuses a queued object or instantiates the prefab, and copies item,
 * sprite and life onto its OreController. Remove parks the object off-screen and queues it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OreData : MonoBehaviour
{
    public static OreData Instance;
    private Queue<GameObject> orePool = new Queue<GameObject>();
    public List<Sprite> sprites = new List<Sprite>();
    public List<GoodsItemAssets> ores;
    public OreController OrePrefab;
    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public GameObject GetOreById(int Id){
        // Ids start at 1: id 3 reads ores[2], and id 0 or below gives null.
        int index = Id - 1;
        GoodsItemAssets item = index >= 0 ? ores[index] : null;
        if(item == false){
            return null;
        }
        GameObject gameObject;
        if(orePool.Count > 0){
            gameObject = orePool.Dequeue();
        }else{
            gameObject = GameObject.Instantiate(OrePrefab.gameObject);

        }
        // Handed out off-screen at (99,99), where pooled objects wait; callers position it.
        gameObject.transform.position =  new Vector3(99, 99);
        OreController ore =  gameObject.GetComponent<OreController>();
        ore.item = item;
        ore.SetSprite(item.sprite);
        ore.Life = item.life;
        return gameObject;
    }
    public void Remove(GameObject gameObject){
        gameObject.transform.position =  new Vector3(99, 99);
        // The check stops one object returned twice from being handed to two callers later.
        if(orePool.Contains(gameObject)){
            return;
        }
        lock (orePool)
        {
            orePool.Enqueue(gameObject);
        }
    }
}
