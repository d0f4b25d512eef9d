using UnityEngine;
using UnityEngine.Tilemaps;

public class Sliced : MonoBehaviour {

    public int Life = 10;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Num may be negative. No bounds are applied to Life.
    /// </summary>
    public void AddLife(int num) {
        Life += num;
    }

    private void OnCollisionEnter2D(Collision2D col) {
        Debug.Log(col.transform.name);
        
    }

}
