/*
 * Fills the monster info panel with a sprite, name, stats, damage and magic text, then makes the
 * panel visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterInfoManager : MonoBehaviour
{
    public static MonsterInfoManager Instance;
    public GameObject monsterInfo;
    public Image monsterImage;
    public Text monsterNameText;
    public Text atkText;
    public Text defText;
    public Text hpText;
    public Text magicText;
    public Text damageText;
    public Text coinText;
    public Text expText;
    void Awake()
    {
        Instance = this;
    }

    public void ShowInfo(Sprite monsterSprite,string name,int hp,int atk,int def,float magic,int damage,int coin,int exp)
    {
        this.monsterImage.sprite = monsterSprite;
        this.monsterNameText.text = name;
        this.hpText.text = "血量:" + hp;
        this.atkText.text = "攻击:" + atk;
        this.defText.text = "防御:" + def;
        this.coinText.text = "金币: " + coin;
        this.expText.text = "经验: " + exp;
        // A damage of int.MaxValue is shown as question marks instead of a number.
        if (damage == int.MaxValue)
        {
            this.damageText.text = "总损失:?????";
        }
        else
        {
            this.damageText.text = "总损失:" + damage;
        }
        // A magic value of 0 hides the magic line entirely.
        if (magic == 0)
        {
            magicText.gameObject.SetActive(false);
        }
        else
        {
            magicText.gameObject.SetActive(true);
            string magicValue = "";
            // Values below 1 are fractions. Text starting with 0.33 or 0.25 gets fixed wording,
            // and others become a percentage, so 0.1 gives 10.00%. Values of 1 or more are cut to
            // a whole number, so 2.7 shows 2.
            if (magic < 1)
            {
                if (magic.ToString().StartsWith("0.33"))
                {
                    magicValue = "三分之一";
                }
                else if(magic.ToString().StartsWith("0.25"))
                {
                    magicValue = "四分之一";
                }
                else
                {
                    magicValue = (magic * 100).ToString("0.00") + "%";
                }


            }
            else
            {
                magicValue = ((int)magic).ToString();
            }
            this.magicText.text = "魔法:减少" + magicValue + "血";
        }
       

        monsterInfo.SetActive(true);
    }
}
