/*
 * Holds a selection flag and shows the check image only while the flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
public class CheckItemBase : MonoBehaviour
{
    public bool isChecked;
    public Image checkedImage;
    public  void SetChecked(bool check)
    {
        isChecked = check;
        checkedImage.gameObject.SetActive(isChecked);
    }
}
