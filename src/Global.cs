using UnityEngine;

public class Global : MonoBehaviour
{
    public string loadingName = "LoginScenes";
    private static Global instance;

    /// <summary>
    /// Adds the instance to its own GameObject, kept across scenes, when there is none.
    /// </summary>
    public static Global GetInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("Global");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<Global>();
        }
        return instance;
    }
}
