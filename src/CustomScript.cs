/*
 * Sample component with a logging method and a timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomScript : MonoBehaviour
{
    public string myString = "";

    public float timeToWait = 5f;

    public void MyFunction()
    {
        Debug.Log("Called my function");
    }

    /// <summary>
    /// Calling this only creates the iterator; it logs, waits timeToWait seconds, and logs again
    /// once passed to StartCoroutine.
    /// </summary>
    public IEnumerator MyCoroutine()
    {
        Debug.Log("Called my coroutine");
        yield return new WaitForSeconds(timeToWait);
        Debug.Log("Coroutine finished");
    }
}
