/*
 * Item bag panel. On enable, and again after SpItem.Use, it destroys its rows and clones one
 * SpItem per entry in the player's item list, looking up each entry's assets by id through AllSp.
 */
using UnityEngine;


public class SpBag : MonoBehaviour
{
    public GameObject group;

    public SpItem spItem;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateShow()
    {
        // Destroy waits until the frame ends, so the indexes stay valid inside this loop.
        for (int i = 0; i < group.transform.childCount; i++)
        {
            var child = group.transform.GetChild(i);
            Destroy(child.gameObject);
        }
        var sps = PlayerController.Instance.data.sps;
        for (int i = 0; i < sps.Count; i++)
        {
            var item = Instantiate(spItem);
            item.itemAssets = AllSp.Instance.GetById(sps[i].id);
            item.transform.SetParent(group.transform, false);
        }
    }
    public void OnEnable()
    {
        UpdateShow();
    }
}
