using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 怪物：its stats come from the row of the monster table whose id it holds.
/// </summary>
public class PELBERIAEnemy : MonoBehaviour {
    public string id;
    // The label on the map that shows the damage this monster would deal.
    public Text damageText;

    [HideInInspector]
    public string enemyName;
    [HideInInspector]
    public int hp;
    [HideInInspector]
    public int atk;
    [HideInInspector]
    public int def;
    [HideInInspector]
    public int coin;
    [HideInInspector]
    public int exp;
    [HideInInspector]
    public int addDamage;
    [HideInInspector]
    public float addDamagePercent;

    private void Awake() {
        Monster monster = MonsterList.ReadPersistent().Find(x => x.id == id);
        enemyName = monster.name;
        hp = monster.hp;
        atk = monster.atk;
        def = monster.def;
        coin = monster.coin;
        exp = monster.exp;
        addDamage = monster.addDamage;
        addDamagePercent = monster.addDamagePercent;
    }

    private void Start() {
        UpdatePlayerDamage();
    }

    /// <summary>
    /// The hp the hero loses beating this monster, as BattleManager deals it: the opening magic
    /// strike, then one strike of the monster after each hero strike but the last. int.MaxValue
    /// when the hero cannot hurt it.
    /// </summary>
    private int Damage() {
        SaveData save = SaveManager.Instance.nowSave;
        if (save.atk <= def) {
            return int.MaxValue;
        }
        int heroStrikes = (hp + save.atk - def - 1) / (save.atk - def);
        int damage = (heroStrikes - 1) * Mathf.Max(0, atk - save.def);
        if (addDamage != 0) {
            damage += addDamage;
        } else {
            damage += (int)(addDamagePercent * save.hp);
        }
        return damage;
    }

    public bool PlayerCanBeat() {
        return Damage() < SaveManager.Instance.nowSave.hp;
    }

    public void UpdatePlayerDamage() {
        int damage = Damage();
        damageText.text = damage == int.MaxValue ? "?????" : damage.ToString();
    }

    public void ShowMonsterInfo() {
        float magic = addDamage != 0 ? addDamage : addDamagePercent;
        MonsterInfoManager.Instance.ShowInfo(GetComponentInChildren<SpriteRenderer>().sprite, enemyName, hp, atk, def, magic, Damage(), coin, exp);
    }
}
