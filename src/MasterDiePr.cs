using UnityEngine;

/// <summary>
/// Death effect that removes itself 6 seconds after it appears.
/// </summary>
public class MasterDiePr : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
      Destroy(gameObject, 6);
    }

}
