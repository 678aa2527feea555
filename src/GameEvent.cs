/*
 * A shared asset that passes one Invoke call on to the RaiseEvent of every registered listener, so
 * scene objects can signal each other through the asset instead of holding direct references.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Game Event", fileName = "New Game Event")]
public class GameEvent : ScriptableObject
{
    /// <summary>
    /// A set, so registering the same listener twice still raises it only once.
    /// </summary>
    private HashSet<GameEventListener> _listeners = new HashSet<GameEventListener>();

    public void Invoke()
    {
        foreach (GameEventListener listener in _listeners)
        {
            listener.RaiseEvent();
        }
    }

    public void Register(GameEventListener gameEventListener)
    {
        _listeners.Add(gameEventListener);
    }

    public void Deregister(GameEventListener gameEventListener)
    {
        _listeners.Remove(gameEventListener);
    }
}
