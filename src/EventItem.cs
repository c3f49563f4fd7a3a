/*
 * Picking up the item plays the pick-up sound and applies each non-zero field to the current save.
 * Treasure flags are set to true, and stat, coin, exp and key fields are added. The object then
 * disappears and showInfo is shown if it is not empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventItem : EventBase
{
    public int level;
    public int hp;
    public int atk;
    public int def;
    public int exp;
    public int coin;
    public int key_yellow;
    public int key_blue;
    public int key_red;

    public bool 圣光微;
    public bool 星光神锒;
    public bool 幸运十字架;
    public bool 风之罗盘;
    public bool 生命值加倍;


    public string showInfo;
    public override void GoEvent()
    {
        AudioManager.Instance.PlaySound(AudioManager.Instance.pickUp);

        // The flags are only ever set to true here, so an item whose flag is false never takes
        // away a treasure the save already has.
        if(圣光微 == true)
        {
            SaveManager.Instance.nowSave.圣光微=true;
        }
        if (星光神锒 == true)
        {
            SaveManager.Instance.nowSave.星光神锒=true;
        }
        if (幸运十字架 == true)
        {
            SaveManager.Instance.nowSave.幸运十字架=true;
        }
        if (风之罗盘 == true)
        {
            SaveManager.Instance.nowSave.风之罗盘=true;
        }

        if(level != 0) {
            SaveManager.Instance.nowSave.level += level;
            // Each level also gives 10 atk, 10 def and 1000 hp. For example, level 2 adds 2
            // levels, 20 atk, 20 def and 2000 hp.
            SaveManager.Instance.nowSave.atk += level*10;
            SaveManager.Instance.nowSave.def += level * 10;
            SaveManager.Instance.nowSave.hp += level * 1000;
        }
        if (hp != 0)
        {
            SaveManager.Instance.nowSave.hp += hp;
        }
        if (atk != 0)
        {
            SaveManager.Instance.nowSave.atk += atk;
        }
        if (def != 0)
        {
            SaveManager.Instance.nowSave.def += def;
        }
        if(coin != 0)
        {
            SaveManager.Instance.nowSave.coin += coin;
        }
        if (exp != 0)
        {
            SaveManager.Instance.nowSave.exp += exp;
        }
        if (key_blue != 0)
        {
            SaveManager.Instance.nowSave.key_blue += key_blue;
        }
        if (key_red != 0)
        {
            SaveManager.Instance.nowSave.key_red += key_red;
        }
        if (key_yellow != 0)
        {
            SaveManager.Instance.nowSave.key_yellow += key_yellow;
        }
        // Doubling runs after all the additions. A saved hp of 1000 with hp 500 on the item
        // becomes (1000 + 500) * 2 = 3000, not 2500.
        if (生命值加倍==true)
        {
            SaveManager.Instance.nowSave.hp*=2;
        }

        GetComponent<PELBERIAItem>().Disappear();
        if (showInfo != "") {
            UIManager.Instance.ShowInfoBar(showInfo);
        }
    }
}
