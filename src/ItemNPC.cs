/*
 * Identifies an item or NPC by layer index and position. It is serializable so it can be stored in
 * the save's lists. The parameterless constructor gives layer 0 at the origin.
 */
using UnityEngine;
[System.Serializable]
public class ItemNPC
{
    public int layer;
    public Vector2 position;
    public ItemNPC(int layer, Vector2 position)
    {
        this.layer = layer;
        this.position = position;
    }
    /// <summary>
    /// 表示没有
    /// </summary>
    public ItemNPC()
    {
        this.layer = 0;
        this.position = Vector2.zero;
    }
    public override string ToString()
    {
        return "Layer:" + layer + " Position:" + position;
    }
}
