/*
 * Per-tile ore id and life; the GameObject reference is not serialized.
 */
using UnityEngine;

[System.Serializable]
public class ItemAssets {
    public int oreId;
    [System.NonSerialized]
    public GameObject ryan;
    public double life = -1;
}
