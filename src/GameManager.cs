/*
 * Scene-wide singleton that ties gameplay to the ad service and the portal slots. Awake publishes
 * Instance and backdates the last ad time, and Start registers the ad listener, which OnDestroy
 * removes, then initializes the ad service. Update shows each frame whether a rewarded ad can be
 * shown and how much cooldown is left. ShowAd and ShowfuhuoAd start ads tagged with adType. The
 * other methods place portals and bombs at the player's tile, move the player back to spawn,
 * change the time scale and parse stored vectors.
 */
using System;


using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public Text adBtn;
    public List<ChuanSongUiItem> chuanSongs = new List<ChuanSongUiItem>();
    public GameObject chat;
    public string gameId = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// 广告上一次看时间
    /// </summary>
    public DateTime lastLookTime;
    /// <summary>
    /// 广告位ID
    /// </summary>
    public string myPlacementId = "rewardedVideo";


    public enum AdType
    {
        goldCoin,
        resetGame,
    }
    public AdType adType;
    /// <summary>
    /// 60000 ms times 4 is 240000 ms, a four-minute cooldown between gold ads.
    /// </summary>
    private double readyTime = 60000 * 4;
    public LoadScenes loadScenePrb;
    public GameObject boom1Prb;
    public GameObject boom2Prb;
    public bool testMode;

    public GameObject DoorBackBtn;
    private AdsListener adsListener = new AdsListener();

    private void Awake()
    {
        Instance = this;
        // Five minutes back is more than the four-minute cooldown, so the first gold ad is allowed
        // right away.
        lastLookTime = DateTime.Now.AddMinutes(-5);
    }
    // Start is called before the first frame update
    private void Start()
    {
        Advertisement.AddListener(adsListener);
        Advertisement.Initialize(gameId);
        // With no save file yet, the chat object is shown.
        if (!JsonUtil.instance.isFile(PlayerController.Instance.dataPath))
        {
            chat.SetActive(true);
        }
    }

    private void OnDestroy()
    {
        Advertisement.RemoveListener(adsListener);
    }

    // Update is called once per frame
    private void Update()
    {

        if (Advertisement.IsReady())
        {

            // Counts down to the end of ShowAd's four-minute readyTime.
            var remaining = lastLookTime.AddMilliseconds(readyTime) - DateTime.Now;

            if (remaining.TotalMilliseconds <= 0)
            {

                adBtn.text = "准备好了";
            }
            else
            {
                // Minutes and seconds are not padded, so 3 minutes 7 seconds reads "3:7".
                adBtn.text = remaining.Minutes + ":" + remaining.Seconds;
            }

        }
        else
        {
            adBtn.text = "没准备好";
        }

    }
    /// <summary>
    /// 初始化传送门
    /// </summary>
    public void InitDoor()
    {
        for (int i = 0; i < chuanSongs.Count; i++)
        {
            chuanSongs[i].Init();
        }
    }
    /// <summary>
    /// 看广告
    /// </summary>
    public void ShowAd()
    {

        if (Advertisement.IsReady() == false)
        {
            return;
        }
        // If fewer than readyTime milliseconds have passed since the last gold ad, no new one is
        // shown.
        if ((DateTime.Now - lastLookTime).TotalMilliseconds < readyTime)
        {
            return;
        }

        lastLookTime = DateTime.Now;
        adType = AdType.goldCoin;
        Advertisement.Show(myPlacementId);

    }
    /// <summary>
    /// 看广告重置游戏
    /// </summary>
    public void ShowfuhuoAd()
    {

        if (Advertisement.IsReady() == false)
        {
            return;
        }

        // This ad skips the cooldown check and leaves lastLookTime unchanged.
        adType = AdType.resetGame;
        Advertisement.Show(myPlacementId);


    }
    /// <summary>
    /// 暂停
    /// </summary>
    public void PauseGame()
    {
        // A scale of 0 stops time-scaled movement and fixed physics steps until ResumeGame sets it
        // back to 1.
        Time.timeScale = 0;
    }
    /// <summary>
    /// 继续
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1;
    }
    /// <summary>
    /// Vector3转换
    /// </summary>
    /// <param name="text">字符</param>
    /// <returns></returns>
    public Vector3 Vector3Parse(string text)
    {
        // Expects the "(x, y, z)" form from Vector3.ToString, whose numbers use the invariant
        // culture's dot.
        text = text.Replace("(", "").Replace(")", "");
        // For "(1.5, -3.0, 0.0)" the split gives "1.5", " -3.0" and " 0.0"; float.Parse accepts
        // the leading spaces.
        var strArr = text.Split(',');
        return new Vector3(float.Parse(strArr[0], CultureInfo.InvariantCulture), float.Parse(strArr[1], CultureInfo.InvariantCulture), float.Parse(strArr[2], CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// 返回出生点
    /// </summary>
    public void DoorBack()
    {
        UIManager.Instance.WaitTo(() =>
                {
                    var pos = PlayerController.Instance.transform.position;
                    // Only x and y are reset; z keeps the player's current value, and no second
                    // callback is passed.
                    pos.x = 14.5f;
                    pos.y = 1;
                    PlayerController.Instance.transform.position = pos;
                }, null);
    }

    public bool SetBackDoor()
    {
        // The first UnUsed slot in list order takes the portal. If none is free, nothing changes
        // and the false result tells SpItem not to use up the item.
        for (int i = 0; i < chuanSongs.Count; i++)
        {
            var item = chuanSongs[i];
            if (item.data.status == ChuanSongUiItem.Status.UnUsed)
            {
                // LocalToCell gives the integer cell holding the player, which SetSpace receives
                // as a Vector3.
                var pos = MapManger.Instance.tilemap.LocalToCell(PlayerController.Instance.transform.position);
                item.SetSpace(pos);
                return true;
            }
        }
        return false;
    }

    public void BackIndex()
    {
        Instantiate(loadScenePrb).Load("LoginScene");

    }

    public void SetBoom1()
    {
        var pos = MapManger.Instance.tilemap.LocalToCell(PlayerController.Instance.transform.position);
        // The bomb is offset half a unit on x and y from the cell's integer coordinates.
        Instantiate(boom1Prb, pos + new Vector3(0.5f, 0.5f), Quaternion.identity);
    }

    public void SetBoom2()
    {
        var pos = MapManger.Instance.tilemap.LocalToCell(PlayerController.Instance.transform.position);
        Instantiate(boom2Prb, pos + new Vector3(0.5f, 0.5f), Quaternion.identity);
    }
}
