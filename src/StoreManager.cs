/*
 * Runs the shop window. ShowStore copies a StoreData into the icon, the greeting and the three
 * option buttons, and each button calls Sell with its 1-based number. Sell checks the cost against
 * nowSave through IsNeedOK, takes the cost and adds every nonzero reward. It then refreshes the
 * player panel and the current layer's enemy damage. The last store shown stays in storeData until
 * the next ShowStore.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : MonoBehaviour {
    public static StoreManager Instance;
    public GameObject storeUI;
    public Image icon;
    public Text greet;
    public Button option1;
    public Button option2;
    public Button option3;

    private StoreData storeData;

    private void Awake() {
        Instance = this;
    }

    public void ShowStore(StoreData storeData) {
        print("ShowStore");
        this.storeData = storeData;
        icon.sprite = storeData.icon;
        greet.text = storeData.greet;

        // Only options 0 to 2 are read, so options must hold at least three entries.
        option1.GetComponentInChildren<Text>().text = storeData.options[0].description;
        option2.GetComponentInChildren<Text>().text = storeData.options[1].description;
        option3.GetComponentInChildren<Text>().text = storeData.options[2].description;

        // Clearing the listeners first stops those from earlier stores from also firing, which
        // would run several Sell calls per click.
        option1.onClick.RemoveAllListeners();
        option2.onClick.RemoveAllListeners();
        option3.onClick.RemoveAllListeners();

        option1.onClick.AddListener(() => Sell(1));
        option2.onClick.AddListener(() => Sell(2));
        option3.onClick.AddListener(() => Sell(3));

        storeUI.SetActive(true);
    }

    /// <summary>
    /// Checks coins, then experience, then yellow, blue and red keys, in that order. The first
    /// shortfall shows its message and returns false, so only one message appears.
    /// </summary>
    public bool IsNeedOK(StoreData.StoreOption so) {
        if (SaveManager.Instance.nowSave.coin < so.needCoin) {
            UIManager.Instance.ShowInfoBar("金币不足");
            return false;
        }
        if (SaveManager.Instance.nowSave.exp < so.needExp) {
            UIManager.Instance.ShowInfoBar("经验不足");
            return false;
        }
        if (SaveManager.Instance.nowSave.key_yellow < so.needKeyYellow) {
            UIManager.Instance.ShowInfoBar("没有黄钥匙");
            return false;
        }
        if (SaveManager.Instance.nowSave.key_blue < so.needKeyBlue) {
            UIManager.Instance.ShowInfoBar("没有蓝钥匙");
            return false;
        }
        if (SaveManager.Instance.nowSave.key_red < so.needKeyRed) {
            UIManager.Instance.ShowInfoBar("没有红钥匙");
            return false;
        }
        return true;
    }

    public void Sell(int optionNumber) {
        print("售出");
        // Button 1 maps to options[0].
        StoreData.StoreOption so = storeData.options[optionNumber - 1];
        // On a shortfall, nothing is deducted or given.
        if (!IsNeedOK(so)) {
            return;
        } else {
            SaveManager.Instance.nowSave.coin -= so.needCoin;
            SaveManager.Instance.nowSave.exp -= so.needExp;
            SaveManager.Instance.nowSave.key_yellow -= so.needKeyYellow;
            SaveManager.Instance.nowSave.key_red -= so.needKeyRed;
            SaveManager.Instance.nowSave.key_blue -= so.needKeyBlue;
        }
        // Each reward is added and announced only when it is nonzero, and each message gets its
        // own info bar.
        if (so.sellHp != 0) {
            SaveManager.Instance.nowSave.hp += so.sellHp;
            UIManager.Instance.ShowInfoBar("生命值+" + so.sellHp);
        }
        if (so.sellAtk != 0) {
            SaveManager.Instance.nowSave.atk += so.sellAtk;
            UIManager.Instance.ShowInfoBar("攻击+" + so.sellAtk);
        }
        if (so.sellDef != 0) {
            SaveManager.Instance.nowSave.def += so.sellDef;
            UIManager.Instance.ShowInfoBar("防御+" + so.sellDef);
        }
        if (so.sellKeyYellow != 0) {
            SaveManager.Instance.nowSave.key_yellow += so.sellKeyYellow;
            UIManager.Instance.ShowInfoBar("黄钥匙+" + so.sellKeyYellow);
        }
        if (so.sellKeyBlue != 0) {
            SaveManager.Instance.nowSave.key_blue += so.sellKeyBlue;
            UIManager.Instance.ShowInfoBar("蓝钥匙+" + so.sellKeyBlue);
        }
        if (so.sellKeyRed != 0) {
            SaveManager.Instance.nowSave.key_red += so.sellKeyRed;
            UIManager.Instance.ShowInfoBar("红钥匙+" + so.sellKeyRed);
        }
        if (so.sellCoin != 0) {
            SaveManager.Instance.nowSave.coin += so.sellCoin;
            UIManager.Instance.ShowInfoBar("金币+" + so.sellCoin);
        }
        // Each level also adds 1000 hp, 7 attack and 7 defense, so sellLevel 2 gives +2000 hp, +14
        // attack and +14 defense.
        if (so.sellLevel != 0) {
            SaveManager.Instance.nowSave.level += so.sellLevel;
            SaveManager.Instance.nowSave.hp += 1000 * so.sellLevel;
            SaveManager.Instance.nowSave.atk += 7 * so.sellLevel;
            SaveManager.Instance.nowSave.def += 7 * so.sellLevel;
            UIManager.Instance.ShowInfoBar("等级+" + so.sellLevel);
        }
        UIManager.Instance.UpdatePlayerInfo();
        // Attack and defense may have changed, so the current layer's enemies recompute their
        // damage.
        LayersManager.Instance.nowLayer.UpdateEnemiesDamage();
    }

    public void ExitStore() {
        storeUI.SetActive(false);
    }
}
