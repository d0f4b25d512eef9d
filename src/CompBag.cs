using UnityEngine;

/// <summary>
/// Holds a row template; UpdateShow does nothing.
/// </summary>
public class CompBag : MonoBehaviour
{

    public TabCompItem item;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void UpdateShow()
    {

    }
}
