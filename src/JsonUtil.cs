/*
 * Saves objects as JSON files under the app's persistent data folder, loads them back, and
 * separately parses map JSON bundled in Resources. Init must run before Save, Load or isFile,
 * because JsonPath builds every path from persistentDataPath, which stays null until then. Save
 * and Load use Unity's JsonUtility, while LoadAsync parses a TextAsset with LitJson and passes the
 * result to a callback.
 */
using LitJson;
using System.Collections;
using System.IO;
using UnityEngine;

public class JsonUtil {

    public string persistentDataPath;

    //单例

    private JsonUtil() {
    }
    /// <summary>
    /// The single shared instance is created eagerly, and the private constructor prevents any
    /// others.
    /// </summary>
    static public readonly JsonUtil instance = new JsonUtil();

    public void Init() {
        persistentDataPath = Application.persistentDataPath + "/JsonData1";
    }

    //存
    public void Save(string pathName, object data) {
        var path = JsonPath(pathName);
        string value = JsonUtility.ToJson(data);
        StreamWriter sw = new StreamWriter(path);
        sw.Write(value);
        sw.Close();
        Debug.Log("保存成功");
    }

    //取
    public T Load<T>(string pathName) {
        var path = JsonPath(pathName);
        if(File.Exists(path)) {
            StreamReader sr = new StreamReader(path);
            string value = sr.ReadToEnd();
            sr.Close();
            T data = JsonUtility.FromJson<T>(value);
            Debug.Log("加载成功");
            return data;
        } else {
            Debug.Log("文件不存在");
            // A missing file yields default(T), which is null for reference types, rather than an
            // exception.
            return default;
        }
    }

    public bool isFile(string pathName) {
        var path = JsonPath(pathName);
        if(File.Exists(path)) {
            return true;
        }
        return false;
    }

    //路径+文件名
    public string JsonPath(string pathName) {
        // For example, pathName "player" gives persistentDataPath + "/Json_player.json".
        return persistentDataPath + "/" + "Json_" + pathName + ".json";
    }



    /// <summary>
    /// Must be run as a coroutine. The path is relative to a Resources folder and has no extension,
    /// as Resources.LoadAsync expects.
    /// </summary>
    public IEnumerator LoadAsync(string pathName, System.Action<MapItemAssets> callback) {
        var path = "Json/" + pathName;
        ResourceRequest request = Resources.LoadAsync<TextAsset>(path);
        yield return request;
        var data = JsonMapper.ToObject<MapItemAssets>((request.asset as TextAsset).text);
        
        callback(data);
    }
}
