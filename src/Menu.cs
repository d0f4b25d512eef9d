using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public Text audioText; 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame so the label follows audio changes made elsewhere.
        SetAudioText();
    }
    /// <summary>
    /// Pauses the game whenever this menu is shown and resumes it when the menu is hidden.
    /// </summary>
    private void OnEnable() {
        GameManager.Instance.PauseGame();
    }
    private void OnDisable() {
        GameManager.Instance.ResumeGame();
    }
    public void SetAudioText(){
        audioText.text = AudioManager.Instance.playAudio ? "关闭音效" : "开启音效" ;
    }
}
