using System.Collections.Generic;
using UnityEngine;

public class BuildCanvas : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    private List<ItemAssets> data = new List<ItemAssets>();

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Every child must carry a BuildBrush. Each call appends all children again, so two calls
    /// store every cell twice, each with life 1.
    /// </summary>
    public void SaveData()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var item = new ItemAssets();
            item.oreId = transform.GetChild(i).GetComponent<BuildBrush>().oreId;
            item.life = 1;
            data.Add(item);
        }
    }
}
