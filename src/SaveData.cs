/*
 * Keeps one game's progress as serializable fields: level, hp, attack, defense, exp, coin, keys,
 * floor and highest floor, the four item flags, the hero's position, removed map objects and each
 * NPC's task progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 存档；a new one is a new game on layer 0.
/// </summary>
[Serializable]
public class SaveData {
    public int level = 1;
    public int hp = 1000;
    public int atk = 10;
    public int def = 10;
    public int exp;
    public int coin;
    public int key_yellow;
    public int key_blue;
    public int key_red;
    public int layer;
    public int maxLayer;
    public bool 圣光微;
    public bool 星光神锒;
    public bool 幸运十字架;
    public bool 风之罗盘;
    /// <summary>
    /// The centre of tile x 5, y 0, where Scenes puts floor 0's fromDown marker.
    /// </summary>
    public Vector2 position = new Vector2(5.5f, 0.5f);
    public List<ItemNPC> disappeared = new List<ItemNPC>();
    public List<NPC> npcs = new List<NPC>();

    /// <summary>
    /// NPC的任务进度
    /// </summary>
    [Serializable]
    public class NPC {
        public ItemNPC itemNpc;
        /// <summary>
        /// Starts at 0 for a newly added NPC.
        /// </summary>
        public int taskIndex;

        public NPC(ItemNPC itemNpc) {
            this.itemNpc = itemNpc;
        }
    }
}
