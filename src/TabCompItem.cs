/*
 * One row for a vehicle component in a CompTab list. SetAssets fills the icon, title and stat line
 * from carCompAssets. A coroutine then sets the buttons and title from whether the player owns the
 * component, its level, and whether it is equipped. UnLock buys the component with coin, Use
 * equips it in the slot for its type, and Up asks for confirmation before SUp spends coin on a
 * level. Each successful change calls UpdateAll, which rebuilds all sibling tabs, so this row is
 * replaced rather than updated in place.
 */
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

public class TabCompItem : MonoBehaviour
{
    public CarCompAssets carCompAssets;
    /// <summary>
    /// 是否已经拥有
    /// </summary>
    public bool has;
    /// <summary>
    /// 是否显示已有
    /// </summary>
    public bool showHas;
    /// <summary>
    /// 装备等级
    /// </summary>
    public int level = 1;
    public Text title;
    public Text info;
    public Image icon;

    public Button useBtn;
    public Button upBtn;
    public Button unLockBtn;
    // Start is called before the first frame update
    UIModel model;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void SetAssets()
    {
        // The icon comes from the SpriteRenderer on the component's prefab.
        icon.sprite = carCompAssets.prefab.GetComponent<SpriteRenderer>().sprite;
        title.text = carCompAssets.title;
        List<string> strings = new List<string>();
        // Only positive stats are listed, each with a plus sign; e.g. flyForce 3 and atk 0 give
        // just "飞行+3".
        if (carCompAssets.flyForce > 0)
        {
            strings.Add("飞行" + "+" + carCompAssets.flyForce);
        }
        if (carCompAssets.runSpeed > 0)
        {
            strings.Add("移动" + "+" + carCompAssets.runSpeed);
        }
        if (carCompAssets.atk > 0)
        {
            strings.Add("伤害" + "+" + carCompAssets.atk);
        }
        if (carCompAssets.def > 0)
        {
            strings.Add("防御" + "+" + carCompAssets.def);
        }
        // Fuel use is shown with either sign, since a negative value already prints its own minus:
        // decOli -2 gives "油耗-2".
        if (carCompAssets.decOli != 0)
        {
            if (carCompAssets.decOli > 0)
            {
                strings.Add("油耗" + "+" + carCompAssets.decOli);

            }
            else
            {
                strings.Add("油耗" + carCompAssets.decOli);

            }
        }
        if (carCompAssets.oliMax > 0)
        {
            strings.Add("油量" + "+" + carCompAssets.oliMax);
        }
        if (carCompAssets.itemMax > 0)
        {
            strings.Add("矿仓" + "+" + carCompAssets.itemMax);
        }
        if (carCompAssets.lifeMax > 0)
        {
            strings.Add("耐久" + "+" + carCompAssets.lifeMax);
        }

        info.text = string.Join(" ", strings.ToArray());
        StartCoroutine(SetButton());
    }
    System.Collections.IEnumerator SetButton()
    {
        // Waits one frame, so showHas, which CompTab sets after SetAssets returns, is already in
        // place when it is read below.
        yield return null;

        // Ownership is matched by carName, not by id.
        var playerCar = PlayerController.Instance.data.carComp.Find(car => car.carName == carCompAssets.carName);
        if (playerCar != null)
        {
            level = playerCar.level;
            useBtn.gameObject.SetActive(true);
            var equipped = PlayerController.Instance.data.PlayerCarComp.Find(comp => comp == carCompAssets);
            // An equipped component's use button stays visible but cannot be pressed.
            if (equipped)
            {
                useBtn.interactable = false;

            }
            unLockBtn.gameObject.SetActive(false);


            // Level 5 or more shows "MAX", matching the five-level limit in Up.
            var levelText = level >= 5 ? "MAX" : level.ToString();
            title.text = carCompAssets.title + "(Level:" + levelText + ")";
            upBtn.gameObject.SetActive(true);

        }
        else
        {
            unLockBtn.gameObject.SetActive(true);
            title.text = carCompAssets.title + "(能源:" + carCompAssets.coin + ")";
            if (showHas)
            {
                // In the owned-only view, an unowned row hides itself.
                gameObject.SetActive(false);
            }
        }


    }

    public void UnLock()
    {
        if (PlayerController.Instance.data.coin >= carCompAssets.coin)
        {
            PlayerController.Instance.data.coin -= carCompAssets.coin;
            // The new entry takes whatever level PlayerCarCompData sets by default.
            var carData = new PlayerCarCompData()
            {
                carName = carCompAssets.carName,
                id = carCompAssets.id
            };

            PlayerController.Instance.data.carComp.Add(carData);
            UpdateAll();
            return;
        }
        // With too little coin, a tip is shown and nothing changes.
        UIManager.Instance.Tips(new TipsInfo()
        {
            text = "能量不够",
        });
    }
    public void Use()
    {
        if (carCompAssets.type == CarCompAssets.CompType.Body)
        {
            PlayerController.Instance.data.bodyCompId = carCompAssets.id;
        }
        if (carCompAssets.type == CarCompAssets.CompType.Fly)
        {
            PlayerController.Instance.data.flyCompId = carCompAssets.id;

        }
        if (carCompAssets.type == CarCompAssets.CompType.Foot)
        {
            PlayerController.Instance.data.footCompId = carCompAssets.id;
        }
        if (carCompAssets.type == CarCompAssets.CompType.Head)
        {
            PlayerController.Instance.data.headCompId = carCompAssets.id;
        }
        if (carCompAssets.type == CarCompAssets.CompType.Tail)
        {
            PlayerController.Instance.data.tailCompId = carCompAssets.id;
        }
        PlayerController.Instance.Init(false);
        UpdateAll();
    }

    public void Up()
    {
        int upLevel = level + 1;
        // The cost is the current level times the base price over four, with integer division;
        // e.g. level 2 at price 100 costs 50, and level 1 at price 10 costs 2.
        int coin = level * carCompAssets.coin / 4;

        // From level 5 the next level would be 6, so only the tip is shown and no dialog opens.
        if (upLevel > 5)
        {

            UIManager.Instance.Tips(new TipsInfo()
            {
                text = "已经升至满级",
            });
            return;
        }
        model = UIManager.Instance.Model(new ModelInfo()
        {
            text = "升至[" + upLevel + "]级需要" + coin + "能量",
            yesText = "升级",
            noText = "取消",
            YesAction = SUp
        });
    }
    public void SUp()
    {
        // The dialog closes first, and the cost and target level are worked out again from the
        // current level rather than taken from Up.
        model.Close();
        int upLevel = level + 1;
        int coin = level * carCompAssets.coin / 4;

        if (PlayerController.Instance.data.coin < coin)
        {
            UIManager.Instance.Tips(new TipsInfo() { text = "能量不够" });
            return;
        }

        PlayerController.Instance.data.coin -= coin;
        var carData = PlayerController.Instance.data.carComp.Find(car => car.carName == carCompAssets.carName);
        if (carData == null)
        {
            UIManager.Instance.Tips(new TipsInfo() { text = "组件不存在" });
            return;
        }
        carData.level = upLevel;

        UIManager.Instance.Tips(new TipsInfo() { text = "升级成功" });
        UpdateAll();



    }
    public void UpdateAll()
    {
        // Goes up to the parent CompTab and then to its parent, so every CompTab under that
        // object, this one included, rebuilds its rows.
        var tabs = GetComponentInParent<CompTab>().transform.parent.GetComponentsInChildren<CompTab>();
        foreach (var item in tabs)
        {
            item.UpdateTab();
        }
    }

}
