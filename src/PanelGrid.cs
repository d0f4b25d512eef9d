using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one line of part stats in the weapon panel.
/// </summary>
public class PanelGrid : MonoBehaviour
{
    public Text infoText;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
