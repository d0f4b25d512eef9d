using UnityEngine;

public class CenterBag : MonoBehaviour
{
    public int lifeOne = 2;
    public int oliOne = 2;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void AddLife()
    {
        // The gap between the maximum and current life.
        var aLife = PlayerController.Instance.data.GetLifeMax() - PlayerController.Instance.data.life;
        // If the gap is fractional, the cast truncates it before multiplying. A gap of 3.7 with
        // lifeOne 2 costs 6.
        if (PlayerController.Instance.data.coin < (int)aLife * lifeOne)
        {
            UIManager.Instance.Tips(new TipsInfo() { text = "能量不够" });
            return;
        }
        PlayerController.Instance.data.coin -= (int)aLife * lifeOne;
        PlayerController.Instance.data.life = PlayerController.Instance.data.GetLifeMax();
    }

    public void AddOli()
    {
        // The gap between the maximum and current oli.
        var aOli = PlayerController.Instance.data.GetOliMax() - PlayerController.Instance.data.oli;
        // If the gap is fractional, the cast truncates it before multiplying.
        if (PlayerController.Instance.data.coin < (int)aOli * oliOne)
        {
            UIManager.Instance.Tips(new TipsInfo() { text = "能量不够" });
            return;
        }
        PlayerController.Instance.data.coin -= (int)aOli * oliOne;
        PlayerController.Instance.data.oli = PlayerController.Instance.data.GetOliMax();
    }
}
