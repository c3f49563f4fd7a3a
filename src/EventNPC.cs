/*
 * Runs an NPC through an ordered list of tasks. Start restores the task index from the save record
 * matched by layer and starting position, then moves the NPC to that task's position. GoEvent
 * checks the current task's needs against the save. If they are met, it plays the yes dialog, and
 * when that ends it takes the cost, grants the rewards, hides or shows the listed items and
 * advances the index. It then saves the index, or removes the NPC after its last task. Otherwise
 * it plays the no dialog, if there is one.
 */
using UnityEngine;
using System;
public class EventNPC : EventBase
{
    public NPCTask[] tasks;
    /// <summary>
    /// Index into tasks; the setter also prints each new value.
    /// </summary>
    int _nowIndex = 0;
    public int nowIndex
    {
        get
        {
            return this._nowIndex;
        }
        set
        {
            this._nowIndex = value;
            print(this._nowIndex);
        }
    }
    SaveData.NPC npc;
    // Where the scene put the NPC, before any task moved it: its saved record is kept under it.
    Vector2 startPosition;
    // Use this for initialization
    void Start()
    {
        startPosition = this.transform.position;
        // The record is matched by the position where the scene placed the NPC. It is therefore
        // found again even after SetPosition has moved the NPC to a task position.
        npc = SaveManager.Instance.nowSave.npcs.Find(x =>
         x.itemNpc.layer == SaveManager.Instance.nowSave.layer &&
         x.itemNpc.position == startPosition);
        if(npc != null)
        {
            this.nowIndex = npc.taskIndex;
        }
        SetPosition();
    }
    /// <summary>
    /// 按照当前序列设置NPC位置
    /// </summary>
    private void SetPosition()
    {
        // tasks must have an entry at nowIndex. A task position of Vector2.zero means the NPC
        // stays where it is.
        Vector2 taskPosition = this.tasks[this.nowIndex].position;
        if (taskPosition != Vector2.zero)
        {
            this.transform.position = taskPosition;
        }
    }
    public override void GoEvent()
    {
        NPCTask task = tasks[nowIndex];
        if (HaveItem(SaveManager.Instance.nowSave, task))
        {
            // Costs and rewards are applied only when the yes dialog ends, not when GoEvent is
            // called. Clearing old listeners makes this delegate the only handler.
            PELBERIADialog.Instance.dialogOverEvent.RemoveAllListeners();
            PELBERIADialog.Instance.dialogOverEvent.AddListener(delegate
            {
                MinusItem(SaveManager.Instance.nowSave,task);
                UIManager.Instance.UpdatePlayerInfo();

                if(task.atk!=0)
                {
                    SaveManager.Instance.nowSave.atk += task.atk;
                    print("atk+" + task.atk);
                }
                if (task.def != 0)
                {
                    SaveManager.Instance.nowSave.def += task.def;
                    print("def+" + task.def);
                }
                if (task.key_yellow != 0)
                {
                    SaveManager.Instance.nowSave.key_yellow += task.key_yellow;
                    print("key_yellow+" + task.key_yellow);
                }
                if (task.key_blue != 0)
                {
                    SaveManager.Instance.nowSave.key_blue += task.key_blue;
                    print("key_blue+" + task.key_blue);
                }
                if (task.key_red != 0)
                {
                    SaveManager.Instance.nowSave.key_red += task.key_red;
                    print("key_red+" + task.key_red);
                }
                if(task.increasePercent != 0)
                {
                    // The percent bonus is applied after the flat atk and def bonuses. For
                    // example, atk 100 with task.atk 10 and increasePercent 0.1 gives 110 +
                    // floor(11.0) = 121.
                    SaveManager.Instance.nowSave.atk += Mathf.FloorToInt(SaveManager.Instance.nowSave.atk * task.increasePercent);
                    SaveManager.Instance.nowSave.def += Mathf.FloorToInt(SaveManager.Instance.nowSave.def * task.increasePercent);
                    SaveManager.Instance.nowSave.hp += Mathf.FloorToInt(SaveManager.Instance.nowSave.hp * task.increasePercent);
                    print("increase"+task.increasePercent);
                }
                UIManager.Instance.UpdatePlayerInfo();
                LayersManager.Instance.UpdateEnemiesDamage();


                foreach (var item in task.disappearItemNPCs)
                {
                    // If the item is on the current layer, that layer is reloaded. FlyToLayer puts
                    // the player at fromDown, so the position saved just before is put back
                    // afterwards.
                    SaveManager.Instance.nowSave.disappeared.Add(item);
                    print("消失" + item.ToString());
                    if (item.layer == LayersManager.Instance.nowLayerIndex)
                    {
                        Vector2 playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
                        LayersManager.Instance.FlyToLayer(LayersManager.Instance.nowLayerIndex);
                        GameObject.FindGameObjectWithTag("Player").transform.position = playerPosition;
                    }
                }
                foreach (var item in task.showItemNPCs)
                {
                    // If no entry matches, Find returns null and Remove leaves the list unchanged.
                    ItemNPC tempItem = SaveManager.Instance.nowSave.disappeared.Find(x =>
                       x.layer == item.layer &&
                       x.position == item.position);
                    SaveManager.Instance.nowSave.disappeared.Remove(tempItem);
                    print("显现" + item.ToString());
                    if (item.layer == LayersManager.Instance.nowLayerIndex)
                    {
                        Vector2 playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
                        LayersManager.Instance.FlyToLayer(LayersManager.Instance.nowLayerIndex);
                        GameObject.FindGameObjectWithTag("Player").transform.position = playerPosition;
                    }
                }

                this.nowIndex += 1;
                // After the last task the NPC disappears and no index is saved. Otherwise the
                // record is created on first need under the current layer and the start position.
                if (this.nowIndex >= this.tasks.Length)
                {
                    PELBERIAItem item = this.GetComponent<PELBERIAItem>();
                    if (item != null)
                    {
                        item.Disappear();
                        print("npc消失");
                    }

                }
                else
                {
                    print("npc序号增加");
                    if(npc == null)
                    {
                        npc = new SaveData.NPC(new ItemNPC(SaveManager.Instance.nowSave.layer, startPosition));
                    }
                    npc.taskIndex = this.nowIndex;
                    // The record found in Start is already in the list, so Contains keeps it from
                    // being added twice.
                    if (!SaveManager.Instance.nowSave.npcs.Contains(npc))
                    {
                        print("添加新npc到记录");
                        SaveManager.Instance.nowSave.npcs.Add(npc);
                    }
                    
                    SetPosition();
                }

                if (task.showInfo != "")
                {
                    UIManager.Instance.ShowInfoBar(task.showInfo);
                }
            }
            );
            PELBERIADialog.Instance.StartDialog(task.yesDialog);
        }
        else
        {
            // Clearing the listeners means that ending the no dialog triggers nothing. With no
            // noDialog set, GoEvent does nothing at all.
            if (task.noDialog != "")
            {
                PELBERIADialog.Instance.dialogOverEvent.RemoveAllListeners();
                PELBERIADialog.Instance.StartDialog(task.noDialog);
            }
        }
    }
    
    /// <summary>
    /// Returns true only when coin and exp reach the task's needs and each required treasure is
    /// owned. Equal amounts pass, for example coin 50 with needCoin 50.
    /// </summary>
    public bool HaveItem(SaveData save,NPCTask task)
    {
        //金币与经验
        if (save.coin < task.needCoin || save.exp < task.needExp)
        {
            return false;
        }
        if (task.need幸运十字架 == true)
        {
            if (save.幸运十字架 == false)
            {
                return false;
            }
        }
        if (task.need星光神锒 == true)
        {
            if (save.星光神锒 == false)
            {
                return false;
            }
        }

        return true;
    }
    /// <summary>
    /// Takes back what HaveItem checked: it subtracts coin and exp and clears the required treasure
    /// flags. GoEvent calls it only after HaveItem has passed.
    /// </summary>
    public void MinusItem(SaveData save, NPCTask task)
    {
        if (task.needCoin != 0)
        {
            save.coin -= task.needCoin;
        }
        if (task.needExp != 0)
        {
            save.exp -= task.needExp;
        }
        if (task.need幸运十字架 == true)
        {
            save.幸运十字架 = false;

        }
        if (task.need星光神锒 == true)
        {
           save.星光神锒 = false;
        }
    }
}
