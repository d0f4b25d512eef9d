/*
 * Shows one car part's title with its saved level, and passes clicks to the parent EquipPanel,
 * which keeps only one item highlighted.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipItem : MonoBehaviour
{
    public Text titleText;
    public CarCompAssets compAssets;
    public bool isChecked;
    public Image checkedImage;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// compAssets must be assigned first; the level comes from the save entry whose carName
    /// matches, e.g. title plus " Lv.3".
    /// </summary>
    public void Init()
    {
        int level = PlayerController.Instance.data.GetCarCompByName(compAssets.carName).level;    
        titleText.text = compAssets.title + " Lv." + level;

    }
    public void SetChecked(bool check)
    {
        isChecked = check;
        checkedImage.gameObject.SetActive(isChecked);
    }
    /// <summary>
    /// The search starts at this object and walks up the hierarchy to the nearest EquipPanel.
    /// </summary>
    public void OnClick()
    {
        transform.GetComponentInParent<EquipPanel>().SetChecked(this);
    }
}
