/*
 * Describes one vehicle part as an asset created from the editor menu: the slot it fills, the
 * prefab and icon that show it, the stat values it adds, and its coin price and level.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New CarComp", menuName = "CarComp/New CarComp")]
public class CarCompAssets : ScriptableObject
{
    public enum CompType : byte{
        Fly,
        Tail,
        Body,
        Head,
        Foot,
        AllComp
    }
    public int id = 0;
    public string title;
    public string carName;
    public GameObject prefab;
    public Sprite icon;
    public double flyForce;
    public double runSpeed;
    public double atk;
    public double def;
    public double decOli;
    public double oliMax;
    public int itemMax;
    public double lifeMax;
    public CompType type;
    public int coin = 0;
    public int level = 1;
}
