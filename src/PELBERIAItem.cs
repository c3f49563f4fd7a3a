/*
 * Keeps a picked-up map item gone across reloads. On Start, each item looks in the save's
 * disappeared list for its own layer and position. Disappear adds the item to that list and then
 * destroys it.
 */
using UnityEngine;

/// <summary>
/// 物品NPC记录
/// </summary>
public class PELBERIAItem : MonoBehaviour {
    private int layer;
    private Vector2 position;

    private void Start() {
        layer = SaveManager.Instance.nowSave.layer;
        position = transform.position;
        if (SaveManager.Instance.nowSave.disappeared.Find(x => x.layer == layer && x.position == position) != null) {
            Destroy(gameObject);
        }
    }

    // 记录物品已消失，然后摧毁物品
    public void Disappear() {
        ItemNPC item = new ItemNPC(layer,position);
        SaveManager.Instance.nowSave.disappeared.Add(item);
        Destroy(gameObject);
        UIManager.Instance.UpdatePlayerInfo();
    }
}
