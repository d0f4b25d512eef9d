/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class MapLand : MonoBehaviour
{
    void Start()
    {
    
    }


    void Update()
    {
        
    }
}
