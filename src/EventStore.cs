/*
 * Copies this object's icon into the store data, then opens the store with it.
 */
using UnityEngine;


public class EventStore : EventBase
{
    public StoreData storeData;
    public Sprite icon;
    public override void GoEvent()
    {
        storeData.icon = icon;
        StoreManager.Instance.ShowStore(storeData);
    }
}
