/*
 * Data asset for one usable item, made from the Goods create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New SpTtemAssets", menuName = "Goods/New SpTtemAssets")]

public class SpItemAssets : ScriptableObject
{
    public int id;
    public string title;
    public string info;
    public Sprite sprite;
    public int coin;
    public int num;

}
