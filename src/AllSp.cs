/*
 * Scene-wide registry of center shop item assets, reached through the static instance that Awake
 * sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllSp : MonoBehaviour
{
    public static AllSp Instance;

    private void Awake()
    {
        Instance = this;
    }

    public List<CenterShopItemAssets> carCompAssets = new List<CenterShopItemAssets>();

    /// <summary>
    /// Linear scan returning the first item whose id matches, or null when there is none.
    /// </summary>
    public CenterShopItemAssets GetById(int id)
    {
        for (int i = 0; i < carCompAssets.Count; i++)
        {
            if (carCompAssets[i].id == id)
            {
                return carCompAssets[i];
            }
        }

        return null;
    }
}
