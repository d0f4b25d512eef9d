/*
 * Ore bag panel. Each enable clears the texts, rebuilds one BagItem row per ore entry in the
 * player's data, and sums the entries' value into countMoney. A shop bag then shows that total,
 * and SellAll turns it into the player's coin. Clicking a row reaches SetShowInfo through BagItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class OliBag : MonoBehaviour
{

    public static OliBag Instance;
    public BagItem OrePrefab;
    public GameObject grid;
    /// <summary>
    /// 标题文本框
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 内容文本框
    /// </summary>
    public Text infoText;
    /// <summary>
    /// 能量值
    /// </summary>
    public Text coinText;

    /// <summary>
    /// 该背包是否为矿商店
    /// </summary>
    public bool Shop;

    void Awake()
    {
        Instance = this;
    }

    private void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateShow()
    {
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            var child = grid.transform.GetChild(i);
            Destroy(child.gameObject);
        }
        var lis = PlayerController.Instance.data.ores;
        for (int i = 0; i < lis.Count; i++)
        {
            // Ore ids are one-based indexes into OreData's list, so id 3 reads ores[2].
            var allAssets = OreData.Instance.ores[lis[i].id - 1];
            var item = Instantiate(OrePrefab);
            item.transform.SetParent(grid.transform);
            item.icon.sprite = allAssets.sprite;
            item.itemAssets = allAssets;

            // SetParent here keeps world position, so the scale is put back to one afterwards.
            item.transform.localScale = Vector3.one;
            item.numText.text = lis[i].num.ToString();
            // Each stack adds its count times its unit value, e.g. 4 ores worth 5 coin each add
            // 20.
            countMoney += lis[i].num * allAssets.coin;
        }

    }

    private int countMoney;

    public void OnEnable()
    {
        // The total is reset here before UpdateShow adds to it again.
        countMoney = 0;
        coinText.text = "";
        if (infoText)
        {
            infoText.text = "";
        }
        if (titleText != null)
        {
            titleText.text = "";
        }


        UpdateShow();

        if (Shop)
        {
            SetCountMoney();
        }



    }
    /// <summary>
    /// 设置提示
    /// </summary>
    /// <param name="goodsItem"></param>
    public void SetShowInfo(GoodsItemAssets goodsItem)
    {
        if (titleText != null)
        {
            titleText.text = goodsItem.title;
        }
        infoText.text = goodsItem.info;
        coinText.text = "能量值：" + goodsItem.coin;
    }
    /// <summary>
    /// 设置总价格
    /// </summary>
    public void SetCountMoney()
    {
        coinText.text = "总能量值：" + countMoney;
    }
    /// <summary>
    /// 卖掉全部
    /// </summary>
    public void SellAll()
    {
        // Adds the whole total at once and clears all ores, then reruns OnEnable to rebuild the
        // now empty list and reset the total to zero.
        PlayerController.Instance.data.coin += countMoney;
        PlayerController.Instance.data.ores.Clear();

        OnEnable();

    }

    public void Lost()
    {

    }
}
