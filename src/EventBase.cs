/*
 * Abstract base whose subclasses each implement GoEvent.
 */
using UnityEngine;

public abstract class EventBase : MonoBehaviour {

    public abstract void GoEvent();
}
