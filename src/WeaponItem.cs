/*
 * Shows one inventory ore row with a title, count, icon and check mark. The count is read live
 * from the shared PlayerOreData, so the text only updates when Init or Save runs after that data
 * changes. A click forwards to the parent WeaponList, which owns the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponItem : MonoBehaviour {

    public Text titleText;
    public Text countText;
    public Image iconImage;
    public Image checkedImage;

    public GoodsItemAssets goodsItem;
    public bool isChecked;
    public PlayerOreData ore;
    public int count { get => ore.num; } 
    public Sprite icon;

    public string title;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Init() {
        titleText.text = title;
        countText.text = count.ToString();
        iconImage.sprite = icon;
        checkedImage.gameObject.SetActive(isChecked);
    }

    public void Save() {
        // An ore emptied to zero removes its row at once. DestroyImmediate makes the object count
        // as destroyed within this call instead of at the end of the frame.
        if(ore == null || ore.num == 0) {
            DestroyImmediate(this.gameObject);
            return;
        }
        Init();
    }

    public void Delete() {
        Destroy(gameObject);
    }

    public void SetChecked(bool check) {
        isChecked = check;
        checkedImage.gameObject.SetActive(isChecked);
    }

    public void OnClick() {
        transform.GetComponentInParent<WeaponList>().SetChecked(this);
    }

}
