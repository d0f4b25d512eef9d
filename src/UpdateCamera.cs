using UnityEngine;

public class UpdateCamera : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        Vector2 trans = transform.position;
        // Camera sits 10 below the player's integer Y and never goes above 1, e.g. player at 5
        // gives -5, at 15 gives 1.
        int y = PlayerController.Instance.GetIntY() - 10;
        if(y >= 1) {
            y = 1;
        }
        trans.y = y;
        transform.position = trans;

    }
}
