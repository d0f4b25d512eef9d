/*
 * Builds the ore list from the player's ores and tracks the checked row. Init forgets the tracked
 * rows, destroys the existing children, and creates one WeaponItem per PlayerOreData, looking up
 * display data in OreData by id. SetChecked keeps a single checked row across this list and the
 * equip panel, then pushes the selected ore's details into the shared WeaponPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponList : MonoBehaviour {
    public List<WeaponItem> items;
    public WeaponItem itemPrefab;

    public WeaponItem checkedWeapon;
    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Init() {
        checkedWeapon = null;
        items.Clear();
        // Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
        // and every index stays valid.
        for(int i = 0; i < transform.childCount; i++) {
            Destroy(transform.GetChild(i).gameObject);
        }
        _Init();
    }
    public void _Init() { 
        var playOres = PlayerController.Instance.data.ores;
        for(int i = 0; i < playOres.Count; i++) {
            // Ore ids are 1-based, so id 1 maps to OreData.Instance.ores[0].
            int index = playOres[i].id - 1;
            GoodsItemAssets gia = OreData.Instance.ores[index];
            WeaponItem item = Instantiate(itemPrefab);
            item.ore = playOres[i];
            item.icon = gia.sprite;
            item.title = gia.title;
            item.goodsItem = gia;
            AddItem(item);
        }
    }
    public WeaponItem GetItem(int index) {
        return items[index];
    }

    public void AddItem(WeaponItem item) {
        item.transform.SetParent(transform, false);
        item.Init();
        items.Add(item);
    }

    public void UpdateItem(int index, WeaponItem item) {

    }

    public void DeleteItem(int index) {

    }

    public void SetChecked(WeaponItem item) {
        // Passing null clears the selection and resets the panel to empty.
        if(item == null) {
            WeapanManager.Instance.WeaponPanel.SetPanelShow(new WeaponPanelData());
            checkedWeapon = null;
            return;
        }
        if(checkedWeapon != item) {
            if(checkedWeapon != null) {
                checkedWeapon.SetChecked(false);
            }

            checkedWeapon = item;
            checkedWeapon.SetChecked(true);
        }
        // Selecting an ore clears any equipment selection, so only one item is checked across both
        // lists.
        if(WeapanManager.Instance.EquipPanel.checkedEquip != null) {
            WeapanManager.Instance.EquipPanel.checkedEquip.SetChecked(false);
            WeapanManager.Instance.EquipPanel.SetChecked(null);
        }
        
        WeaponPanelData data = new WeaponPanelData();
        data.title = item.title + "(" + item.count + ")";
        // The total value is count times the per-unit coin value. For example, 4 ores at 25 each
        // show 100 followed by the unit text.
        data.tileInfo = (item.count * item.goodsItem.coin)+ "能";
        data.info = item.goodsItem.info;
        data.icon = item.icon;
        // Button index 1 is the only action button shown for an ore.
        data.buttonIds = new List<int>();
        data.buttonIds.Add(1);

        WeapanManager.Instance.WeaponPanel.SetPanelShow(data);
    }

    public void Lost() {
       

    }

}
