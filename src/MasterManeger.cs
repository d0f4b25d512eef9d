using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene-wide access point to the master list, set in Awake, so it is only valid after this object
/// wakes.
/// </summary>
public class MasterManeger : MonoBehaviour
{
    public List<MasterItem> masters;
    public static MasterManeger Instance;

    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
