/*
 * Editor-created asset that pairs a build name with a LoneBuild reference.
 */
using UnityEngine;

/// <summary>
/// 所有可合成物
/// </summary>
[CreateAssetMenuAttribute(fileName = "New build", menuName = "build/New build")]
public class BuildAllAssets : ScriptableObject
{
    public string buildName;
    public LoneBuild build;
}
