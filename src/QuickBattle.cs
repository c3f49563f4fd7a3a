/*
 * Quick battle toggle: it reads the current setting from BattleManager when shown and writes each
 * flip back.
 */
using UnityEngine;

public class QuickBattle : MonoBehaviour {
    public GameObject yesSign;
    private bool quick;

    private void OnEnable() {
        quick = BattleManager.Instance.quickBattle;
        yesSign.SetActive(quick);
    }

    public void OnClick() {
        quick = !quick;
        BattleManager.Instance.QuickBattle(quick);
        yesSign.SetActive(quick);
    }
}
