using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MapItemAssets {
    public List<ItemAssets> tileItems = new List<ItemAssets>();
    public int groupIndex;
    public string name;
    /// <summary>
    /// Saves this map synchronously under "Maps_" plus the given name and also renames the asset.
    /// </summary>
    public void SaveAsset(string name){
        string aName = "Maps_"+name;
        this.name = aName;
        JsonUtil.instance.Save(aName,this);
    }
    /// <summary>
    /// Saves a copy on a worker thread through Loom, so later edits to this object do not race
    /// with the write.
    /// </summary>
    public void SaveAsset(){
        string aName = "Maps_"+"mapto" + groupIndex;
        var copy = JsonUtility.FromJson<MapItemAssets>(JsonUtility.ToJson(this));
        Loom.RunAsync((()=>{
            JsonUtil.instance.Save(aName,copy);
        }));
        Debug.Log(aName);
    }
}
