using UnityEngine;

public class Global : MonoBehaviour
{
    public string loadingName = "LoginScenes";
    private static Global instance;

    /// <summary>
    /// Creates the MonoBehaviour with new when there is no instance, so it is never attached to a
    /// GameObject.
    /// </summary>
    public static Global GetInstance()
    {
        if (instance == null)
        {
            instance = new Global();
        }
        return instance;
    }
}
