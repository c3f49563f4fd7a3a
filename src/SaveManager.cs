/*
 * Holds the single persistent save record, nowSave, which other scripts read and change. It moves
 * that record to and from PlayerPrefs as JSON, under keys such as "Save2" for slot 2.
 */
using UnityEngine;

/// <summary>
/// 用于保存游戏存档
/// </summary>
public class SaveManager : MonoBehaviour {
    public static SaveManager Instance;

    public SaveData nowSave;

    /// <summary>
    /// The first instance survives scene loads and starts with a fresh save, and any later copy
    /// destroys itself.
    /// </summary>
    private void Awake() {
        if (Instance == null) {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            NewSave();
        } else {
            Destroy(gameObject);
        }
    }

    public void NewSave() {
        nowSave = new SaveData();
        print("新档案");
    }

    public void LoadSave(int index) {
        if (PlayerPrefs.HasKey("Save" + index)) {
            nowSave = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("Save" + index));
            print("载入成功");
        } else {
            NewSave();
        }
    }

    public void SaveSave(int index) {
        // Needs an object tagged Player in the scene.
        nowSave.position = GameObject.FindGameObjectWithTag("Player").transform.position;
        string jsonstr = JsonUtility.ToJson(nowSave);
        PlayerPrefs.SetString("Save" + index, jsonstr);
        print("保存成功");
    }
}
