/*
 * Save data for the player: progress, currencies, base stats, ore and part inventories, and the
 * ids of the five equipped parts. The part ids are serialized, but the CarCompAssets they point to
 * are looked up again by UpdateData. Init must run before any stat getter, because it resolves
 * those references and builds PlayerCarComp. On a fresh save it also seeds one level entry per
 * part. Each getter sums every equipped part's stat, scaled by its level, and then adds the
 * player's own base value.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
[System.Serializable]
public class PlayerData
{
    public int maxDeep;//探险进度
    public double flyForce;
    public double runSpeed;
    public double atk;
    public double def;
    public double decOli;
    public int goldCoin;
    /// <summary>
    /// Defaults from here down are the starting values of a new save.
    /// </summary>
    public int version = 1;

    public string space = "(20.0, 1.0, 0.0)";//传送位置

    public double hartLife = 100;//生命机芯
    public double hartLifeMax = 100;//生命机芯

    public List<ChuanSongData> chuanSongData = new List<ChuanSongData>();

    public double life = 240;//生命值
    public double lifeMax = 100;//生命值上限
    public double oli = 200;//油
    public double oliMax = 100;//油上限
    public int itemMax = 10;//电池数
    public int coin = 500;//金币

  
    /// <summary>
    /// Ore stacks keyed by id; Task.Over removes a stack once it reaches exactly zero.
    /// </summary>
    public List<PlayerOreData> ores = new List<PlayerOreData>();
    /// <summary>
    /// Per-part level records matched to parts by carName; every stat getter expects a match for
    /// each equipped part.
    /// </summary>
    public List<PlayerCarCompData> carComp = new List<PlayerCarCompData>();
    public List<PlayerSpData> sps = new List<PlayerSpData>();

    /// <summary>
    /// Ids looked up in AllCarComp by UpdateData; changing one takes effect only after UpdateData
    /// or Init runs.
    /// </summary>
    public int headCompId = 13;
    public int flyCompId = 6;
    public int tailCompId = 18;
    public int bodyCompId = 1;
    public int footCompId = 9;
    [System.NonSerialized]
    public CarCompAssets headComp;
    [System.NonSerialized]
    public CarCompAssets flyComp;
    [System.NonSerialized]
    public CarCompAssets tailComp;
    [System.NonSerialized]
    public CarCompAssets bodyComp;
    [System.NonSerialized]
    public CarCompAssets footComp;

    /// <summary>
    /// Fixed order: head, fly, tail, body, foot. Rebuilt by Init and not meant to be saved.
    /// </summary>
    [System.NonSerialized]
    public List<CarCompAssets> PlayerCarComp = new List<CarCompAssets>();
    public int activeTaskIndex;//当前的任务
    /// <summary>
    /// Linear search that returns null when the player holds none of that ore.
    /// </summary>
    public PlayerOreData GetOreById(int id)
    {
        for (int i = 0; i < ores.Count; i++)
        {
            if (ores[i].id == id)
            {
                return ores[i];
            }
        }
        return null;
    }
    /// <summary>
    /// UpdateData must come first so the five references are resolved before they are added to the
    /// list.
    /// </summary>
    public void Init()
    {
        UpdateData();
        PlayerCarComp.Clear();
        PlayerCarComp.Add(headComp);
        PlayerCarComp.Add(flyComp);
        PlayerCarComp.Add(tailComp);
        PlayerCarComp.Add(bodyComp);
        PlayerCarComp.Add(footComp);
        // Seeding happens only when the save has no part records yet. Existing records are kept
        // even if the equipped ids have changed since.
        if (carComp.Count == 0)
        {
            for (int i = 0; i < PlayerCarComp.Count; i++)
            {
                CarCompAssets compAssets = PlayerCarComp[i];
                PlayerCarCompData playerCarCompData = new PlayerCarCompData();
                playerCarCompData.id = compAssets.id;
                playerCarCompData.carName = compAssets.carName;
                this.carComp.Add(playerCarCompData);
            }
        }
    }
    public PlayerCarCompData GetCarCompByName(string carName)
    {
        // List.Find returns null when no record has this name, and callers read .level directly.
        return carComp.Find(car => car.carName == carName);
    }
    public double GetFlyForce()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            // (level - 1) / 4 is integer division: levels 1 to 4 add 0 and levels 5 to 8 add 1. A
            // part with flyForce 3 at level 6 therefore contributes 3 * 2 = 6.
            value += PlayerCarComp[i].flyForce * (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + flyForce;
    }
    public double GetRunSpeed()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].runSpeed * (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + runSpeed;
    }

    public double GetAtk()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].atk * (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + atk;
    }
    public double GetDef()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].def* (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + def;
    }
    public double GetDecOli()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].decOli* (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        // The total is floored at 0.1, so parts with negative fuel use can never make consumption
        // zero or negative.
        return Mathf.Max((float)(value + decOli), 0.1f);
    }
    /// <summary>
    /// Uses integer arithmetic throughout because itemMax is an int on both the parts and the
    /// player.
    /// </summary>
    public int GetItemMax()
    {
        int value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].itemMax* (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + itemMax;
    }
    public double GetOliMax()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].oliMax * (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + oliMax;
    }
    public double GetLifeMax()
    {
        double value = 0;
        for (int i = 0; i < PlayerCarComp.Count; i++)
        {
            value += PlayerCarComp[i].lifeMax* (1 + (GetCarCompByName(PlayerCarComp[i].carName).level - 1) / 4);
        }
        return value + lifeMax;
    }
    public void UpdateData()
    {
        headComp = AllCarComp.Instance.GetCarComp(headCompId);
        flyComp = AllCarComp.Instance.GetCarComp(flyCompId);
        tailComp = AllCarComp.Instance.GetCarComp(tailCompId);
        bodyComp = AllCarComp.Instance.GetCarComp(bodyCompId);
        footComp = AllCarComp.Instance.GetCarComp(footCompId);
    }
}
[System.Serializable]
public class PlayerOreData
{
    public int id;//矿物类型
    public int num;//矿物数量
}
[System.Serializable]
public class PlayerSpData
{
    public int id;
    public int num;
}
