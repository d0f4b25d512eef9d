/*
 * Drives the HUD texts and spawns popups under its own transform. Each frame, Update copies the
 * player's height and stats from PlayerController.Instance into the text fields, so that singleton
 * must exist whenever this runs. Model, Tips and CzTips clone a prefab, attach the options and
 * parent the clone here, and each clone reads its options in its own Start. WaitTo fades the
 * planeTo image in and out around two callbacks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

public class UIManager : MonoBehaviour {


    /// <summary>
    /// Assigned in Awake. If GetInstance is called before then, it falls back to searching the
    /// scene.
    /// </summary>
    public static UIManager Instance;

    public Text spaceText;

    public Text lifeText;
    public Text oliText;

    public Text coinText;
    public Text goldCoinText;

    public Text hartLifeText;

    public TextMeshProUGUI countText;


    public UIModel uIModel;
    public UITips uITips;
    public CZTips czTips;

    public GameObject planeTo;
    public static UIManager GetInstance() {
        if(Instance == null) {
            Instance = FindObjectOfType<UIManager>();
        }
        return Instance;
    }

    private void Awake() {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
        UpdateSpace();
        UpdatePlayerInfo();
    }

    private void UpdateSpace() {
        var y = PlayerController.Instance.GetIntY();
        spaceText.text = y.ToString();
    }

    private void UpdatePlayerInfo() {
        var data = PlayerController.Instance.data;
        // Life and oil are truncated for display, so a value of 7.9 with a maximum of 10 shows as
        // "7/10".
        lifeText.text = ((int)data.life).ToString() + "/" + data.GetLifeMax();
        oliText.text = ((int)data.oli).ToString() + "/" + data.GetOliMax();
        coinText.text = data.coin.ToString();
        goldCoinText.text = data.goldCoin.ToString();

        // The cargo count is the sum of ore quantities, not the number of entries, so entries of 3
        // and 4 show 7.
        var count = 0;
        data.ores.ForEach(ore => {
            count += ore.num;
        });
        countText.text = count.ToString() + "/" + data.GetItemMax().ToString();
        hartLifeText.text = data.hartLife + "/" + data.hartLifeMax;
    }

    public UIModel Model(ModelInfo options) {
        UIModel model = Instantiate(uIModel);
        model.info = options;
        // Passing false keeps the prefab's local layout under this object rather than preserving
        // its world position.
        model.transform.SetParent(transform, false);
        model.transform.localScale = Vector3.one;
        return model;
    }

    public UITips Tips(TipsInfo options) {
        UITips model = Instantiate(uITips);
        model.info = options;
        model.transform.SetParent(transform, false);
        model.transform.localScale = Vector3.one;
        return model;
    }

    public CZTips CzTips(TipsInfo options) {
        CZTips model = Instantiate(czTips);
        model.info = options;
        model.transform.SetParent(transform, false);
        model.transform.localScale = Vector3.one;
        return model;
    }

    public void WaitTo(Action callback = null, Action callback2 = null) {
        planeTo.SetActive(true);
        Image image = planeTo.GetComponent<Image>();
        Color color = image.color;

        color.a = 1f;
        // Fades in to full opacity over 0.5s, and callback runs only once that finishes. After a
        // 2s delay the image then fades out over 1s, is hidden, and callback2 runs.
        image.DOColor(
            color,
            0.5f
        ).OnComplete(
            () => {
                if(callback != null) {
                    callback();
                }
                color.a = 0f;
                image.DOColor(
                    color,
                    1f
                ).SetDelay(2).OnComplete(() => {
                    planeTo.SetActive(false);
                    if(callback2 != null) {
                        callback2();
                    }
                });
            }
        );
    }

}
