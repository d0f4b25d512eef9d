/*
 * Dialog with a message and yes/no buttons, configured by a ModelInfo that must be assigned before
 * Start runs. No runs the optional NoAction and then destroys the dialog. Yes only runs YesAction
 * and leaves the dialog open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ModelInfo {
    public string text;
    public string noText;
    public string yesText;
    public Action NoAction;
    public Action YesAction;
}
public class UIModel : MonoBehaviour {
    public Text text;
    public Text noText;
    public Text yesText;
    public ModelInfo info;

    // Start is called before the first frame update
    void Start() {
        text.text = info.text;
        noText.text = info.noText;
        yesText.text = info.yesText;
    }
    // Update is called once per frame
    void Update() {
    }

    public void Close() {
        Destroy(gameObject);
    }

    public void No() {
        if(info.NoAction != null) {
            info.NoAction();
        }
        Close();
    }
    public void Yes() {
        if(info.YesAction != null) {
            info.YesAction();
        }
    }

}
