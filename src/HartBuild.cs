/*
 * Holds the single base instance, gives its position, and tracks whether an object tagged Player
 * is inside its trigger. A coroutine ticks every second; while the player is inside and the base
 * life in the player's data is below its max, it restores up to addNum, shows a floating icon with
 * the amount and adds coins. SetLife is also the path for damage: a negative amount while
 * PlayerController.Instance.GetIntY() is below 1 shows a warning at most once per 5 seconds.
 */
using System;
using System.Collections;
using UnityEngine;

public class HartBuild : MonoBehaviour
{
    public static HartBuild Instance;

    public GetOre addLifePrb;
    public Sprite addLifeIcon;
    public GameObject hart;
    private void Awake()
    {
        // Set in Awake so other scripts can read it from their Start; if more than one exists, the
        // last to wake wins.
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(AddLife());
    }

    // Update is called once per frame
    void Update()
    {
    }

    public Vector3 GetHartPoint()
    {
        return hart.transform.position;
    }
    public bool IsAddLife = false;

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            IsAddLife = true;
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag == "Player")
        {
            IsAddLife = false;
        }
    }
    public double addNum = 10;
    public DateTime tipsTime;
    IEnumerator AddLife()
    {
        yield return new WaitForSeconds(1);
        // Each tick starts the next one before doing its work, keeping a one-second rhythm.
        StartCoroutine(AddLife());
        if (IsAddLife)
        {
            if (PlayerController.Instance.data.hartLife < PlayerController.Instance.data.hartLifeMax)
            {
                // Example: max 100, life 75, addNum 10: SetLife adds 10 and coins rise by
                // (int)10*2 = 20; with 4 missing, 4 and 8.
                double addLifeNum = PlayerController.Instance.data.hartLifeMax - PlayerController.Instance.data.hartLife;
               
                SetLife(addLifeNum);
                if (addLifeNum > addNum)
                {
                    addLifeNum = addNum;
                }
                PlayerController.Instance.data.coin += (int)addLifeNum*2;
            }
        }
    }
    public void SetLife(double addLifeNum)
    {
        
        // Healing is capped at addNum; negative amounts pass through uncapped.
        if (addLifeNum > addNum)
        {
            addLifeNum = addNum;
        }

        if (addLifeNum < 0&& PlayerController.Instance.GetIntY() <1)
        {
            // tipsTime starts at DateTime's default, so the first warning shows at once; later
            // ones need 5 seconds between them.
            if ((DateTime.Now - tipsTime).TotalMilliseconds >=5000)
            {
                tipsTime = DateTime.Now;
                UIManager.Instance.CzTips(new TipsInfo() { text = "基地正在遭受攻击，请立即返回！", time = 6 });
            }
          
        }


        PlayerController.Instance.data.hartLife += addLifeNum;
        // Only the upper bound is enforced.
        if (PlayerController.Instance.data.hartLife > PlayerController.Instance.data.hartLifeMax)
        {
            PlayerController.Instance.data.hartLife = PlayerController.Instance.data.hartLifeMax;

        }

        GetOre ore = Instantiate(addLifePrb, transform.position, Quaternion.identity);
        ore.spriteRenderer.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1);
        // The icon shows the amount truncated to int, for damage as well as healing.
        ore.Init(addLifeIcon, (int)addLifeNum);
    }
}
