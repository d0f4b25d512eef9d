using UnityEngine;

/// <summary>
/// Points this NPC's action button at the shared return-to-spawn button.
/// </summary>
public class ChuanSSp : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        var npcShowBtn = GetComponent<NpcShowBtn>();
        npcShowBtn.funcBtn = GameManager.Instance.DoorBackBtn;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
