/*
 * Confirmation panel for discarding part of the checked ore. Show copies the checked item's icon,
 * title and count into the panel and resets the amount to 1. OnLost subtracts the typed amount
 * from the shared ore data and drops the ore from the player's list at zero. It then refreshes or
 * removes the row and reselects it to update the details panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class WeaponLost : MonoBehaviour {

    public Image iconImage;
    public Text titleText;
    public Text numberText;

    // Start is called before the first frame update
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void Show() {
        iconImage.sprite = WeapanManager.Instance.WeaponList.checkedWeapon.icon;
        titleText.text = WeapanManager.Instance.WeaponList.checkedWeapon.title;
        numberText.text = "数量:" + WeapanManager.Instance.WeaponList.checkedWeapon.count;
        WeapanManager.Instance.LostInputField.text = "1";
        gameObject.SetActive(true);
    }

    public void OnLost() {
        int.TryParse(WeapanManager.Instance.LostInputField.text, out int num);
        var item = WeapanManager.Instance.WeaponList.checkedWeapon;
        var ore = item.ore;
        ore.num -= num;
        if(ore.num == 0) {
            PlayerController.Instance.data.ores.Remove(ore);
        }
        item.Save();
        // If Save destroyed the row, Unity's overloaded == treats item as null, so SetChecked
        // takes its clear-selection branch.
        WeapanManager.Instance.WeaponList.SetChecked(item);
        gameObject.SetActive(false);
    }
}
