/*
 * Data asset for one ore kind; the bag uses its sprite, title, info and per-unit coin value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New GoodsTtemAssets", menuName = "Goods/New GoodsTtemAssets")]

public class GoodsItemAssets : ScriptableObject
{
    public int id;
    public string title;
    public string info;
    public Sprite sprite;
    public int life;
    public int coin;
    public int num;

}
