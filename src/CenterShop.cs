/*
 * Builds the center shop list each time the panel is enabled. It destroys every row under group,
 * then clones one CenterShopItem per asset in centerShopItems, in list order, and gives each clone
 * its asset.
 */
using System.Collections.Generic;


using UnityEngine;

public class CenterShop : MonoBehaviour
{
    public List<CenterShopItemAssets> centerShopItems = new List<CenterShopItemAssets>();

    public CenterShopItem centerShopItem;

    public GameObject group;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 更新列表
    /// </summary>
    public void UpdateShow()
    {
        // Destroy only takes effect at the end of the frame, so childCount stays the same while
        // this loop runs and each index still finds a child.
        for (int i = 0; i < group.transform.childCount; i++)
        {
            var child = group.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        for (int i = 0; i < centerShopItems.Count; i++)
        {
            var item = Instantiate(centerShopItem);
            item.data = centerShopItems[i];
            item.transform.SetParent(group.transform, false);
        }
    }
    public void OnEnable()
    {
        UpdateShow();
    }
}
