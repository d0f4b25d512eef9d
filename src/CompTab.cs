/*
 * One tab of the component list. UpdateTab clears group and clones a TabCompItem for each entry in
 * AllCarComp's list, taking either every entry (all) or only those of this tab's type. Start
 * builds the tab once, and TabCompItem.UpdateAll rebuilds every sibling tab after a change.
 */
using UnityEngine;

public class CompTab : MonoBehaviour
{
    public bool all;
    public bool my;
    public CarCompAssets.CompType type;

    public TabCompItem item;

    public GameObject group;

    // Start is called before the first frame update
    void Start()
    {
        UpdateTab();
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void UpdateTab()
    {
        Debug.Log("UpdateTab");
        // Destroy is deferred to the end of the frame, so the child count holds steady while this
        // loop walks it.
        for (int i = 0; i < group.transform.childCount; i++)
        {
            var child = group.transform.GetChild(i);
            Destroy(child.gameObject);
        }

        if (all)
        {
            for (int i = 0; i < AllCarComp.Instance.carCompAssets.Count; i++)
            {

                var _item = Instantiate(item);
                _item.carCompAssets = AllCarComp.Instance.carCompAssets[i];
                _item.SetAssets();
                if (my)
                {
                    // showHas is set after SetAssets but before its SetButton coroutine resumes a
                    // frame later; there it hides the rows the player does not own.
                    _item.showHas = true;
                }

                _item.transform.SetParent(group.transform, false);
            }
        }
        else
        {
            for (int i = 0; i < AllCarComp.Instance.carCompAssets.Count; i++)
            {
                if (AllCarComp.Instance.carCompAssets[i].type == type)
                {
                    var _item = Instantiate(item);
                    _item.carCompAssets = AllCarComp.Instance.carCompAssets[i];
                    _item.SetAssets();

                    _item.transform.SetParent(group.transform, false);
                }
            }
        }


    }
}
