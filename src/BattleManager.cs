/*
 * Runs an automatic fight on a battle panel. StartBattle copies hero stats from the current save
 * and enemy stats from the given enemy, fills the panel and starts BattleCoroutine. The coroutine
 * may open with an enemy magic hit, then alternates hero and enemy blows until the enemy's HP
 * reaches zero. Damage to the hero is written into the save as well as the local copy. The delay
 * between blows comes from a quick-battle setting stored in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BattleManager : MonoBehaviour {

    public static BattleManager Instance;

    public GameObject battleUI;
    public Image heroImage;
    public Image enemyImage;

    public Text heroHpText;
    public Text heroAtkText;
    public Text heroDefText;

    public Text enemyNameText;
    public Text enemyHpText;
    public Text enemyAtkText;
    public Text enemyDefText;
    public Image heroHpBar;
    public Image enemyHpBar;

    public Text battleInformationText;

    public bool quickBattle = false;
    /// <summary>
    /// Set from the quick-battle setting and shortened during long fights, so it is kept out of the
    /// Inspector.
    /// </summary>
    [HideInInspector]
    public float attackInterval = 0.5f;
    public float normalAttackInterval = 0.5f;
    public float quickAttackInterval = 0.1f;
    public AttackEffect heroAttackedEffect;
    public AttackEffect enemyAttackedEffect;


    private PELBERIAEnemy vsEnemy;

    private int heroHP;
    private int heroFullHP;
    private int heroAtk;
    private int heroDef;

    private int enemyHP;
    private int enemyFullHP;
    private int enemyatk;
    private int enemydef;

    public Text heroFloatText;
    public Text enemyFloatText;

    private void Awake()
    {
        Instance = this;
        quickBattle = PlayerPrefs.GetInt("QuickBattle", 0) == 1 ? true : false;
        if(quickBattle)
        {
            attackInterval = quickAttackInterval;
        }
        else
        {
            attackInterval = normalAttackInterval;
        }
    }

    /// <summary>
    /// Saves the choice, then reads the stored value back so the field and PlayerPrefs agree.
    /// </summary>
    public void QuickBattle(bool quick)
    {
        PlayerPrefs.SetInt("QuickBattle", quick ? 1 : 0);
        quickBattle = PlayerPrefs.GetInt("QuickBattle", 0) == 1 ? true : false;
        if (quickBattle)
        {
            attackInterval = quickAttackInterval;
        }
        else
        {
            attackInterval = normalAttackInterval;
        }
    }

	// Use this for initialization
	public void StartBattle(Sprite monsterSprite, PELBERIAEnemy enemy)
    {
        vsEnemy = enemy;

        heroHP = SaveManager.Instance.nowSave.hp;
        heroFullHP = heroHP;
        heroAtk = SaveManager.Instance.nowSave.atk;
        heroDef = SaveManager.Instance.nowSave.def;

        enemyHP = enemy.hp;
        enemyFullHP = enemyHP;
        enemyatk = enemy.atk;
        enemydef = enemy.def;

        enemyImage.sprite = monsterSprite;
        enemyImage.SetNativeSize();
        heroHpText.text = heroHP + "";
        heroAtkText.text = heroAtk + "";
        heroDefText.text = heroDef + "";

        enemyHpText.text = enemyHP +"";
        enemyAtkText.text = enemyatk + "";
        enemyDefText.text = enemydef + "";

        heroHpBar.fillAmount = 1;
        enemyHpBar.fillAmount = 1;
        enemyNameText.text = enemy.enemyName;

        heroFloatText.gameObject.SetActive(false);
        enemyFloatText.gameObject.SetActive(false);

        battleUI.SetActive(true);

        // Re-read on each battle because BattleCoroutine lowers attackInterval in long fights, and
        // that value would otherwise carry into the next battle.
        quickBattle = PlayerPrefs.GetInt("QuickBattle", 0) == 1 ? true : false;
        if (quickBattle)
        {
            attackInterval = quickAttackInterval;
        }
        else
        {
            attackInterval = normalAttackInterval;
        }

        StartCoroutine("BattleCoroutine");
    }


    private IEnumerator BattleCoroutine()
    {
        int damage = 0;

        // A half-interval pause comes before the first blow.
        yield return new WaitForSeconds(attackInterval / 2);

        // A fixed opening magic hit takes priority; the percentage hit is used only when it is
        // zero, and with both zero the fight starts directly.
        if(vsEnemy.addDamage != 0)
        {
            damage = vsEnemy.addDamage;
            EnemyAttackHero(damage, true);
            yield return new WaitForSeconds(attackInterval);
        }
        else if(vsEnemy.addDamagePercent != 0)
        {
            // A share of the hero's current HP, truncated toward zero: 0.25 of 1000 HP gives 250.
            damage = (int)(vsEnemy.addDamagePercent * heroHP);
            EnemyAttackHero(damage, true);
            yield return new WaitForSeconds(attackInterval);
        }

        // Counts both hero and enemy blows and is checked at the top of each round, so from the
        // fourth round the interval drops to quickAttackInterval and from the 27th round to 0.01
        // s.
        int normalAttackTimes = 0;
        //战斗
        while (enemyHP > 0)
        {
            if(normalAttackTimes > 5)
            {
                attackInterval = quickAttackInterval;
            }
            if (normalAttackTimes > 50)
            {
                attackInterval = 0.01f;
            }
            // Negative results are raised to zero inside the attack methods, so defence at or
            // above attack deals nothing.
            damage = heroAtk - enemydef;
            HeroAttackEnemy(damage);
            normalAttackTimes++;
            // HeroAttackEnemy clamps enemy HP at zero, so this equality catches every killing blow
            // and the loop then ends.
            if (enemyHP == 0)
            {
                EnemyDie();
                yield return new WaitForSeconds(attackInterval);
                battleUI.SetActive(false);
                // Hands control to the enemy's EventEnemy component once the panel is hidden.
                vsEnemy.GetComponent<EventEnemy>().Fight();
                heroAttackedEffect.GetComponent<Image>().enabled = false;
                enemyAttackedEffect.GetComponent<Image>().enabled = false;
            }
            else
            {
                yield return new WaitForSeconds(attackInterval); ;
                damage = enemyatk - heroDef;
                EnemyAttackHero(damage, false);
                normalAttackTimes++;
                yield return new WaitForSeconds(attackInterval);
            }
        }
    }


    private void EnemyAttackHero(int damage, bool magic)
    {
        if(damage < 0)
        {
            damage = 0;
        }
        // The save is reduced along with the local copy, so HP lost in battle stays lost.
        SaveManager.Instance.nowSave.hp -= damage;
        UIManager.Instance.UpdatePlayerInfo();
        heroHP -= damage;
        // Fill is current over starting HP, e.g. 600 of 800 gives 0.75.
        heroHpBar.fillAmount = (float)heroHP / heroFullHP;
        battleInformationText.text = vsEnemy.enemyName + "对英雄造成" + damage + "点"+ (magic ? "魔法":"") +"伤害";
        heroHpText.text = heroHP + "";
        if(magic)
        {
            heroAttackedEffect.PlayMagic();
        }
        else
        {
            heroAttackedEffect.PlayNormalAttack();

        }
        heroImage.GetComponent<RectTransform>().DOShakePosition(attackInterval, 5);
        heroFloatText.text = "-" + damage;
        // Deactivating before activating re-triggers the text object's activation even when it is
        // still showing from the previous blow.
        heroFloatText.gameObject.SetActive(false);
        heroFloatText.gameObject.SetActive(true);
        AudioManager.Instance.PlaySound(AudioManager.Instance.attackMonster);
    }

    private void HeroAttackEnemy(int damage)
    {
        if(damage < 0)
        {
            damage = 0;
        }
        enemyHP -= damage;
        // A 30 HP enemy hit for 50 ends at 0, not -20, which keeps the bar fill from going
        // negative.
        if(enemyHP < 0)
        {
            enemyHP = 0;
        }
        enemyHpBar.fillAmount = (float)enemyHP / enemyFullHP;
        battleInformationText.text = "英雄对" + vsEnemy.enemyName + "造成" + damage + "点伤害";
        enemyHpText.text = enemyHP + "";
        enemyAttackedEffect.PlayNormalAttack();
        enemyImage.GetComponent<RectTransform>().DOShakePosition(attackInterval, 5);
        enemyFloatText.text = "-" + damage;
        enemyFloatText.gameObject.SetActive(false);
        enemyFloatText.gameObject.SetActive(true);
        AudioManager.Instance.PlaySound(AudioManager.Instance.attackMonster);
    }

    private void EnemyDie()
    {
        battleInformationText.text = vsEnemy.enemyName + "死亡";
    }
}
