/*
 * Plain serializable data for one NPC task: its position, coin and experience requirements, two
 * item flags, dialog for each outcome, stat and key amounts, NPCs to show or hide, and a
 * percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NPCTask
{
    public Vector2 position;
    public int needCoin;
    public int needExp;
    public bool need星光神锒;
    public bool need幸运十字架;
    public string yesDialog;
    public string noDialog;
    public int atk;
    public int def;
    public int key_yellow;
    public int key_blue;
    public int key_red;
    public List<ItemNPC> showItemNPCs;
    public List<ItemNPC> disappearItemNPCs;
    public float increasePercent;
    public string showInfo;
}
