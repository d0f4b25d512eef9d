/*
 * Detail panel that renders a WeaponPanelData: title, value text, description, icon, property rows
 * and the visible action buttons. An empty WeaponPanelData resets the panel to blank text, the
 * default icon, no rows and no buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanelData {
    public string title;
    public string tileInfo;
    public Sprite icon;

    public string info;

    public List<PanelGrid> grids = new List<PanelGrid>();

    public List<int> buttonIds = new List<int>();
}

public class WeaponPanel : MonoBehaviour {
    
    public Text titleText;
    public Text tileInfoText;
    public Image iconImage;

    public GameObject infoGroup;
    public Text infoText;
    public PanelGrid itemGrid;
     
    public Sprite defaultIcon;

    public Button[] buttons;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Init() {
        SetPanelShow(new WeaponPanelData());
    }

    public void SetPanelShow(WeaponPanelData data) {
        titleText.text = data.title;
        tileInfoText.text = data.tileInfo;
        infoText.text = data.info;
        // Without an icon, the default sprite is drawn as Sliced; supplied icons are drawn as
        // Simple.
        if(data.icon == null) {
            iconImage.sprite = defaultIcon;
            iconImage.type = Image.Type.Sliced;
        } else {
            iconImage.sprite = data.icon;
            iconImage.type = Image.Type.Simple;
        }
        
        // Destroy is deferred, so childCount stays fixed during this loop. The new rows are
        // attached only after it, so they are not destroyed.
        for(int i = 0; i < infoGroup.transform.childCount; i++) {
            Destroy(infoGroup.transform.GetChild(i).gameObject);
        }
        for(int i = 0; i < data.grids.Count; i++) {
            data.grids[i].transform.SetParent(infoGroup.transform, false);
        }

        // A button is shown only if its array index is listed in buttonIds, so {1} shows just
        // buttons[1].
        for(int i = 0; i < buttons.Length; i++) {
            bool active = data.buttonIds.Contains(i);
            buttons[i].gameObject.SetActive(active);
        }
    }
}
