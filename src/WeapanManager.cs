using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeapanManager : MonoBehaviour {

    public static WeapanManager Instance;
    
    public WeaponPanel WeaponPanel;
    public WeaponList WeaponList;

    public WeaponLost WeaponLost;
    public EquipPanel EquipPanel;

    public InputField LostInputField;
    public Sprite DefaultPlayInfoSprite;

    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start() {
        LostInputField.onValueChanged.AddListener(LostNumberCheck);
    }
    // Update is called once per frame
    void Update() {
    }

    public void ShowPanel() {
        // Rebuilds the contents before showing, so the panel never opens with stale ore or stats.
        Init();
        gameObject.SetActive(true);
    }

    public void Init() {
        WeaponPanel.Init();
        WeaponList.Init();
        EquipPanel.Init();
        DefaultPlayInfo();
    }

    /// <summary>
    /// Clamps the drop amount typed in to 1..count of the checked ore. Empty or non-numeric text
    /// counts as 0, so clearing the field resets it to 1. Setting text fires onValueChanged again
    /// with the clamped value.
    /// </summary>
    public void LostNumberCheck(string str) {
        if(str == "") {
            str = "0";
        }
        int.TryParse(str, out int num);
        if(num < 1) {
            LostInputField.text = "1";
        }
        if(num > WeaponList.checkedWeapon.count) {
            LostInputField.text = WeaponList.checkedWeapon.count.ToString();
        }
    }

    public void LostShow() {
        WeaponLost.Show();
    }
     
    /// <summary>
    /// Detail view shown when no ore is selected. It makes one grid per cart stat from
    /// WeaponPanel.itemGrid, and SetPanelShow moves them under its info group.
    /// </summary>
    public void DefaultPlayInfo() {
        WeaponPanelData data = new WeaponPanelData();
        data.title = "基本属性";
        data.icon = DefaultPlayInfoSprite;
        data.info = "矿车基本属性";

        var playData = PlayerController.Instance.data;
        var grids = data.grids;
        
        List<string> strings = new List<string>();
        PanelGrid prefab = WeaponPanel.itemGrid;

        strings.Add("飞行:" + playData.GetFlyForce());
        strings.Add("移动:" + playData.GetRunSpeed());
        strings.Add("伤害:" + playData.GetAtk());
        strings.Add("防御:" + playData.GetDef());
        strings.Add("油耗:" + playData.GetDecOli());
        strings.Add("油量:" + playData.GetOliMax());
        strings.Add("矿仓:" + playData.GetItemMax());
        strings.Add("耐久:" + playData.GetLifeMax());

        for(int i = 0; i < strings.Count; i++) {
            var panelGrid = Instantiate(prefab);
            panelGrid.infoText.text = strings[i];
            grids.Add(panelGrid);
        }

        WeaponPanel.SetPanelShow(data);
    }
    
}
