/*
 * One portal slot in the portal list, tied to the saved ChuanSongData whose index matches its own.
 * Init finds or creates that record, and UpdateShow draws the row by status. UnLock pays goldCoin
 * to make a locked slot UnUsed, SetSpace stores a position and makes it Used, Delete turns it back
 * to UnUsed, and GoSpace moves the player to the stored spot. UpdateDoor keeps a door object in
 * the world in step with the Used status.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChuanSongUiItem : MonoBehaviour
{
    /// <summary>
    /// 门预制件
    /// </summary>
    public GameObject doorPrb;
    /// <summary>
    /// 门模型
    /// </summary>
    public GameObject door;

    /// <summary>
    /// 门标题
    /// </summary>
    public string title;
    /// <summary>
    /// 按钮背景
    /// </summary>
    public Image bg;
    /// <summary>
    /// 门空间
    /// </summary>
    public Vector3 space;
    /// <summary>
    /// 解锁按钮
    /// </summary>
    public Button unLock;
    /// <summary>
    /// 删除按钮
    /// </summary>
    public Button delete;
    /// <summary>
    /// 深度Text
    /// </summary>
    public Text deep;
    /// <summary>
    /// 需要派对层
    /// </summary>
    public int unLockDeep;
    /// <summary>
    /// 金币
    /// </summary>
    public int goldCoin;


    /// <summary>
    /// Used has a stored position and a door; UnUsed is unlocked but empty; UnLock still has to be
    /// bought.
    /// </summary>
    public enum Status
    {
        Used,
        UnUsed,
        UnLock,
    }

    public ChuanSongData data;
    public string index;

    // Start is called before the first frame update
    private void Awake()
    {

    }
    void Start()
    {

    }
    public void Init()
    {
        // A missing record is created with the default UnLock status and added to the player's
        // data, so later changes to data are made on the player's list entry.
        data = PlayerController.Instance.data.chuanSongData.Find(item => item.index == index);
        if (data == null)
        {
            data = new ChuanSongData();
            data.index = index;
            PlayerController.Instance.data.chuanSongData.Add(data);
        }
        UpdateShow();
    }
    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 更新显示
    /// </summary>
    public void UpdateShow()
    {
        if (data.status == Status.Used)
        {
            space = GameManager.Instance.Vector3Parse(data.space);
            // Depth is the stored y rounded up, e.g. a y of 4.2 shows 5.
            deep.text = "深度：" + ((int)Mathf.Ceil(space.y)).ToString();
            deep.rectTransform.localPosition = new Vector3(13.8f, 0.78f, 0);
            bg.color = new Color(0, 1.1333333f, 1.0711111f);
            delete.gameObject.SetActive(true);
            unLock.gameObject.SetActive(false);
            UpdateDoor();
        }
        else if (data.status == Status.UnUsed)
        {
            deep.text = "未使用";
            deep.rectTransform.localPosition = new Vector3(13.8f, 0.78f, 0);
            bg.color = new Color(0, 1.1333333f, 1.0711111f);
            delete.gameObject.SetActive(false);
            unLock.gameObject.SetActive(false);
            UpdateDoor();
        }
        else
        {
            deep.text = "未解锁";
            bg.color = new Color(0.36888888f, 1.1333333f, 0.50666666f);
            delete.gameObject.SetActive(false);
            // This is the same depth test UnLock makes, so the button appears only when that call
            // can pass the depth check.
            if (PlayerController.Instance.data.maxDeep <= unLockDeep)
            {
                unLock.gameObject.SetActive(true);
            }
            else
            {
                unLock.gameObject.SetActive(false);

            }
        }
    }

    /// <summary>
    /// A Used slot gets a door once; a slot that is no longer used loses its door.
    /// </summary>
    public void UpdateDoor()
    {
        if (data.status != Status.Used && door != null)
        {
            Destroy(door);
        }
        else if (data.status == Status.Used && door == null)
        {
            door = Instantiate(doorPrb, space, Quaternion.identity);
        }
    }
    /// <summary>
    /// 解锁
    /// </summary>
    public void UnLock()
    {
        // Unlocking needs maxDeep no greater than unLockDeep and at least goldCoin gold; failing
        // either returns without any message.
        if (PlayerController.Instance.data.maxDeep > unLockDeep)
        {
            return;
        }
        if (PlayerController.Instance.data.goldCoin < goldCoin)
        {
            return;
        }
        PlayerController.Instance.data.goldCoin -= goldCoin;
        data.status = Status.UnUsed;
        UpdateShow();
    }
    /// <summary>
    /// 删除
    /// </summary>
    public void Delete()
    {
        // Only the status changes; the stored space string is kept, and UpdateShow then removes
        // the door through UpdateDoor.
        data.status = Status.UnUsed;
        UpdateShow();
    }
    public void GoSpace()
    {
        // Only Used slots teleport. The first callback places the player half a unit above the
        // stored point and makes the body Static; the second sets it back to Dynamic.
        if (data.status == Status.Used)
        {


            UIManager.Instance.WaitTo(
                () =>
                {
                    Vector3 v3 = GameManager.Instance.Vector3Parse(data.space);
                    v3.y += 0.5f;
                    PlayerController.Instance.transform.position = v3;
                    PlayerController.Instance.rBody.bodyType = RigidbodyType2D.Static;
                },
                () =>
                {
                    PlayerController.Instance.rBody.bodyType = RigidbodyType2D.Dynamic;
                }

                );

        }

    }

    public void SetSpace(Vector3 vector3)
    {
        // With this half unit and the half unit GoSpace adds to y, cell (10, -5, 0) is stored as
        // (10.5, -5, 0) and the player lands at (10.5, -4.5, 0).
        vector3.x += 0.5f;
        data.space = vector3.ToString();
        data.status = Status.Used;
        UpdateShow();
        UIManager.Instance.Tips(new TipsInfo() { text = "已安置传送门" });
    }
}
