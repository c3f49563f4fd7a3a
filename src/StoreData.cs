/*
 * Serializable description of one shop: its greeting and its options. Each option lists the coins,
 * experience and keys it costs and the stats, keys, coins and levels it gives.
 */
using UnityEngine;

[System.Serializable]
public class StoreData {
    [HideInInspector]
    public Sprite icon;
    public string greet;
    public StoreOption[] options;

    [System.Serializable]
    public class StoreOption {
        public int needCoin;
        public int needExp;
        public int needKeyYellow;
        public int needKeyBlue;
        public int needKeyRed;
        public int sellAtk;
        public int sellDef;
        public int sellHp;
        public int sellLevel;
        public int sellKeyYellow;
        public int sellKeyBlue;
        public int sellKeyRed;
        public int sellCoin;
        public string description;
    }
}
