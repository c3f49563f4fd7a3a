/*
 * Central HUD. UpdatePlayerInfo copies every stat, key count and item flag from nowSave into the
 * panel texts and shows or hides the item buttons. It also writes the same values as one multiline
 * summary into the InfoText child. The class forwards save and load requests to SaveManager and
 * spawns info bar popups.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 用于统一管理UI界面和上面的特效
/// </summary>
public class UIManager : MonoBehaviour {
    public static UIManager Instance;
    public GameObject infoBar;
    public Text levelText;
    public Text layerText;
    public Text coinText;
    public Text expText;
    public Text hpText;
    public Text attackText;
    public Text defenseText;
    public Text keyyellowText;
    public Text keyblueText;
    public Text keyredText;
    public GameObject SecrectBook;
    public GameObject UpFloor;
    public GameObject DownFloor;
    public GameObject xingyunshizi;
    public GameObject xingguangshenlang;
    public GameObject cantBackMessageUI;

    private Text text;

    private void Awake() {
        Instance = this;
        // A child named InfoText must exist, or GetComponent is called on null and throws.
        text = transform.Find("InfoText").GetComponent<Text>();
    }

    /// <summary>
    /// Runs in Start, after every Awake, so SaveManager.Instance is already set.
    /// </summary>
    private void Start() {
        UpdatePlayerInfo();
    }

    public void UpdatePlayerInfo() {
        levelText.text = SaveManager.Instance.nowSave.level.ToString();
        layerText.text = SaveManager.Instance.nowSave.layer.ToString();
        coinText.text = SaveManager.Instance.nowSave.coin.ToString();
        expText.text = SaveManager.Instance.nowSave.exp.ToString();
        hpText.text = SaveManager.Instance.nowSave.hp.ToString();
        attackText.text = SaveManager.Instance.nowSave.atk.ToString();
        defenseText.text = SaveManager.Instance.nowSave.def.ToString();
        keyyellowText.text = SaveManager.Instance.nowSave.key_yellow.ToString();
        keyblueText.text = SaveManager.Instance.nowSave.key_blue.ToString();
        keyredText.text = SaveManager.Instance.nowSave.key_red.ToString();

        // Both floor buttons follow the same flag, so they are always shown or hidden together.
        xingguangshenlang.SetActive(SaveManager.Instance.nowSave.星光神锒);
        xingyunshizi.SetActive(SaveManager.Instance.nowSave.幸运十字架);
        UpFloor.SetActive(SaveManager.Instance.nowSave.风之罗盘);
        DownFloor.SetActive(SaveManager.Instance.nowSave.风之罗盘);
        SecrectBook.SetActive(SaveManager.Instance.nowSave.圣光微);

        // Each entry ends with "\r\n", and each item shows 有 or 无 for whether it is owned.
        text.text = "等级:" + SaveManager.Instance.nowSave.level +
            "\r\n" + "血量:" + SaveManager.Instance.nowSave.hp +
            "\r\n" + "攻击:" + SaveManager.Instance.nowSave.atk +
            "\r\n" + "防御:" + SaveManager.Instance.nowSave.def +
            "\r\n" + "经验:" + SaveManager.Instance.nowSave.exp +
            "\r\n" + "金币:" + SaveManager.Instance.nowSave.coin +
            "\r\n" + "黄钥匙:" + SaveManager.Instance.nowSave.key_yellow +
            "\r\n" + "蓝钥匙:" + SaveManager.Instance.nowSave.key_blue +
            "\r\n" + "红钥匙:" + SaveManager.Instance.nowSave.key_red +
            "\r\n" + "楼层:" + SaveManager.Instance.nowSave.layer +
            "\r\n" + "星光神锒:" + (SaveManager.Instance.nowSave.星光神锒 ? "有" : "无") +
            "\r\n" + "幸运十字架:" + (SaveManager.Instance.nowSave.幸运十字架 ? "有" : "无") +
            "\r\n" + "圣光微:" + (SaveManager.Instance.nowSave.圣光微 ? "有" : "无") +
            "\r\n" + "风之罗盘:" + (SaveManager.Instance.nowSave.风之罗盘 ? "有" : "无") +
            "\r\n";
    }

    public void SaveArchive(int index) {
        SaveManager.Instance.SaveSave(index);
    }

    /// <summary>
    /// Reloading the active scene makes scene objects start over from the newly loaded nowSave. An
    /// empty slot gives a fresh save instead.
    /// </summary>
    public void LoadArchive(int index) {
        SaveManager.Instance.LoadSave(index);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void ReturnToMenu() {
        SceneManager.LoadScene(0);
    }

    public void ShowInfoBar(string info) {
        // Each call adds a new copy of the infoBar prefab under this object, so several calls in a
        // row, as in StoreManager.Sell, create several copies.
        GameObject newInfo = Instantiate(infoBar, transform);
        newInfo.GetComponentInChildren<Text>().text = info;
    }

    public void ShowCantBackMessageUI() {
        cantBackMessageUI.SetActive(true);
    }
}
