/*
 * Builds one EquipItem per equipped car part and keeps one of them selected. On selection it
 * clears any selection in the weapon list and fills the shared weapon detail panel. That panel
 * gets a title, an icon and one PanelGrid line per stat the part raises. Stat lines use the same
 * level multiplier as PlayerData's getters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EquipPanel : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned once per part in PlayerData.PlayerCarComp.
    /// </summary>
    public EquipItem itemPrefab;

    /// <summary>
    /// The currently highlighted item, or null after SetChecked(null).
    /// </summary>
    public EquipItem checkedEquip;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Init()
    {
        UpdateList();
    }
    /// <summary>
    /// Items are filled and initialised before parenting; SetParent with false keeps the prefab's
    /// local layout instead of its world position.
    /// </summary>
    public void InitList()
    {
        List<CarCompAssets> carCompAssets = PlayerController.Instance.data.PlayerCarComp;
        for (int i = 0; i < carCompAssets.Count; i++)
        {
            EquipItem equipItem = Instantiate(itemPrefab);
            equipItem.compAssets = carCompAssets[i];
            equipItem.Init();
            equipItem.transform.SetParent(transform, false);
        }
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount and indices stay stable while
    /// this loop runs; the new items are added alongside the old ones until then.
    /// </summary>
    public void UpdateList()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        InitList();
    }
    /// <summary>
    /// A null item shows an empty panel and forgets the selection without touching any item's
    /// highlight.
    /// </summary>
    public void SetChecked(EquipItem item)
    {
        if (item == null)
        {
            WeapanManager.Instance.WeaponPanel.SetPanelShow(new WeaponPanelData());
            checkedEquip = null;
            return;
        }
        // Reselecting the same item skips the highlight swap but still rebuilds the detail panel
        // below.
        if (checkedEquip != item)
        {
            if (checkedEquip != null)
            {
                checkedEquip.SetChecked(false);
            }
            checkedEquip = item;
            checkedEquip.SetChecked(true);
        }
        // Clears the weapon-side selection so that an equipment item and a weapon are never shown
        // as selected together.
        if (WeapanManager.Instance.WeaponList.checkedWeapon != null)
        {
            WeapanManager.Instance.WeaponList.checkedWeapon.SetChecked(false);
            WeapanManager.Instance.WeaponList.SetChecked(null);
        }
        CarCompAssets carComp = item.compAssets;
        WeaponPanelData data = new WeaponPanelData()
        {
            title = item.titleText.text,
            info = carComp.title,
            icon=carComp.icon,
        };
        // Each stat string becomes a fresh PanelGrid clone added to data.grids; SetPanelShow
        // receives them unparented.
        PanelGrid prefab = WeapanManager.Instance.WeaponPanel.itemGrid;
        List<string> strs = GetCarCompInfoStr(carComp);
        for (int i = 0; i < strs.Count; i++)
        {
            PanelGrid panelGrid = Instantiate(prefab);
            panelGrid.infoText.text = strs[i];
            data.grids.Add(panelGrid);
        }

        WeapanManager.Instance.WeaponPanel.SetPanelShow(data);
    }
    /// <summary>
    /// Integer division steps the multiplier every four levels: saved level 1 to 4 gives 1, and
    /// level 5 gives 4/4 = 1, so the multiplier is 2.
    /// </summary>
    public List<string> GetCarCompInfoStr(CarCompAssets carCompAssets)
    {
        List<string> strs = new List<string>();
        // level counts from 0 here, so 1 + level / 4 is PlayerData's 1 + (level - 1) / 4.
        int level = PlayerController.Instance.data.GetCarCompByName(carCompAssets.carName).level - 1;
        if (carCompAssets.flyForce > 0)
        {
            strs.Add("飞行+" + carCompAssets.flyForce * (1 + level / 4));
        }
        if (carCompAssets.runSpeed > 0)
        {
            strs.Add("移动+" + carCompAssets.runSpeed * (1 + level / 4));
        }
        if (carCompAssets.atk > 0)
        {
            strs.Add("伤害+" + carCompAssets.atk * (1 + level / 4));
        }
        if (carCompAssets.def > 0)
        {
            strs.Add("防御+" + carCompAssets.def* (1 + level / 4));
        }
        // Negative fuel use is printed without "+" because the number already carries its minus
        // sign, e.g. -2 gives "油耗-2".
        if (carCompAssets.decOli != 0)
        {
            if (carCompAssets.decOli > 0)
            {
                strs.Add("油耗+" + carCompAssets.decOli * (1 + level / 4));
            }
            else
            {
                strs.Add("油耗" + carCompAssets.decOli * (1 + level / 4));
            }
        }
        if (carCompAssets.oliMax > 0)
        {
            strs.Add("油量+" + carCompAssets.oliMax * (1 + level / 4));
        }
        if (carCompAssets.itemMax > 0)
        {
            strs.Add("矿仓+" + carCompAssets.itemMax * (1 + level / 4));
        }
        if (carCompAssets.lifeMax > 0)
        {
            strs.Add("耐久+" + carCompAssets.lifeMax * (1 + level / 4));
        }
        return strs;
    }

}
