using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TipsInfo {
    public string text;
    public float time = 2f;
}
public class UITips : MonoBehaviour {
    public TipsInfo info;
    public Text text;
    // Start is called before the first frame update
    void Start() {
        text.text = info.text;
        // Tip removes itself after info.time seconds, 2 by default.
        StartCoroutine(Close());
    }

    IEnumerator Close() {
        yield return new WaitForSeconds(info.time);
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update() {
    }

}
