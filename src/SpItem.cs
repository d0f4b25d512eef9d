/*
 * One row of the item bag. Start shows the asset's icon and title with the player's owned count
 * and hides the action buttons, which Toggle then shows and hides. Use applies the item's effect
 * by id, takes one from the owned count and drops the entry at zero. It then has the parent SpBag
 * rebuild every row.
 */
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.UI;

public class SpItem : MonoBehaviour
{
    public GameObject funcGroup;
    public CenterShopItemAssets itemAssets;
    public Image icon;
    public Text title;
    public Text num;
    // Start is called before the first frame update
    void Start()
    {
        icon.sprite = itemAssets.sprite;
        title.text = itemAssets.title;
        num.text = PlayerController.Instance.data.sps.Find(item => item.id == itemAssets.id).num.ToString();
        funcGroup.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Use()
    {
        var sp = PlayerController.Instance.data.sps;
        var spInfo = sp.Find(item => item.id == itemAssets.id);
        if (spInfo != null)
        {
            // Id 1 places a portal and is spent only when a free slot exists. Ids 2 and 3 drop
            // bombs, 4 and 5 refill life and oil to their maximums, and 6 sends the player back to
            // spawn. Any other id has no effect and is not spent.
            if (itemAssets.id == 1)
            {
                if (GameManager.Instance.SetBackDoor())
                {
                    spInfo.num--;
                }
                else
                {
                    UIManager.Instance.Tips(new TipsInfo() { text = "没有可用传送门位置" });
                }

            }
            else if (itemAssets.id == 2)
            {
                GameManager.Instance.SetBoom1();
                spInfo.num--;
            }
            else if (itemAssets.id == 3)
            {
                GameManager.Instance.SetBoom2();
                spInfo.num--;
            }
            else if (itemAssets.id == 4)
            {
                PlayerController.Instance.data.life = PlayerController.Instance.data.GetLifeMax();
                spInfo.num--;
            }
            else if (itemAssets.id == 5)
            {
                PlayerController.Instance.data.oli = PlayerController.Instance.data.GetOliMax();
                spInfo.num--;
            }
            else if (itemAssets.id == 6)
            {
                GameManager.Instance.DoorBack();
                spInfo.num--;
            }

        }

        if (spInfo.num == 0)
        {
            sp.Remove(spInfo);
        }
        // The rebuild destroys this row as well and creates fresh rows showing the updated counts.
        transform.GetComponentInParent<SpBag>().UpdateShow();

    }

    public void Toggle()
    {
        funcGroup.SetActive(!funcGroup.activeSelf);
    }
}
