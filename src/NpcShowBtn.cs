/*
 * Shows the function button while an object tagged Player is inside this trigger and hides it when
 * that object leaves; an unset button is skipped.
 */
using UnityEngine;

public class NpcShowBtn : MonoBehaviour
{
    public GameObject funcBtn;
    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.transform.tag != "Player")
        {
            return;
        }
        if(funcBtn){
            funcBtn.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.transform.tag != "Player")
        {
            return;
        }
        if(funcBtn){
            funcBtn.SetActive(false);
        }
    }
}
