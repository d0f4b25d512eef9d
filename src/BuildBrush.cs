using UnityEngine;

/// <summary>
/// Marks a painted cell with the ore id that BuildCanvas.SaveData reads.
/// </summary>
public class BuildBrush : MonoBehaviour
{
    public int oreId;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
