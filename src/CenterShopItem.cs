/*
 * One row of the center shop. Start fills the title, price and icon from data, and Buy opens a
 * confirm dialog whose yes button runs _Buy. _Buy spends the player's gold, adds one of the item
 * to the player's item list, then closes the dialog stored in model.
 */
using UnityEngine;
using UnityEngine.UI;
public class CenterShopItem : MonoBehaviour
{
    public CenterShopItemAssets data;

    public Text titleText;
    public Text goodCoinText;
    public Image icon;

    UIModel model;

    // Start is called before the first frame update
    void Start()
    {
        UpdateShow();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateShow()
    {
        titleText.text = data.title;
        goodCoinText.text = "金币：" + data.goldCoin;
        icon.sprite = data.sprite;
    }

    public void Buy()
    {
        model = UIManager.Instance.Model(
           new ModelInfo()
           {
               text = "请确认是否以[" + data.goldCoin + "金币]购买[" + data.title + "]",
               noText = "取消",
               yesText = "购买",
               YesAction = _Buy
           }
           );
    }
    public void _Buy()
    {
        // With too little gold, a tip is shown and the method returns with the dialog still open.
        if (data.goldCoin > PlayerController.Instance.data.goldCoin)
        {
            Debug.Log("金币不足");
            UIManager.Instance.Tips(new TipsInfo() { text = "金币不足" });
            return;
        }
        PlayerController.Instance.data.goldCoin -= data.goldCoin;
        // Items stack by id: an entry the player already has gains one, otherwise a new entry
        // starts at 1.
        var spItem = PlayerController.Instance.data.sps.Find(item => item.id == data.id);
        if (spItem != null)
        {
            spItem.num++;
        }
        else
        {
            var pSp = new PlayerSpData();
            pSp.id = data.id;
            pSp.num = 1;
            PlayerController.Instance.data.sps.Add(pSp);
        }
        UIManager.Instance.Tips(new TipsInfo() { text = "购买成功" });
        Debug.Log("购买成功");
        model.Close();
    }
}
