using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Bag slot for one ore type; clicking shows its details in the bag panel.
/// </summary>
public class BagItem : MonoBehaviour
{
    public GoodsItemAssets itemAssets;
    public Image icon;
    public TextMeshProUGUI numText;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowInfo()
    {
        Debug.Log(itemAssets);
        // Shows the info in the bag panel that holds this row.
        GetComponentInParent<OliBag>().SetShowInfo(itemAssets);
    }
}
