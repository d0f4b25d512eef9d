/*
 * Holds one shop entry as an editor-created asset: id, title, description text, sprite and
 * gold-coin price.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New CenterItem", menuName = "CenterItem/New CenterItem")]
public class CenterShopItemAssets : ScriptableObject
{
    public int id = 0;
    public string title;
    public string info;
    public Sprite sprite;
    public int goldCoin;
}
