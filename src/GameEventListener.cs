/*
 * Registers with its GameEvent while enabled and deregisters when disabled, so each raise it
 * receives runs its response.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventListener : MonoBehaviour
{
    public GameEvent gameEvent;
    public UnityEvent response = new UnityEvent();

    private void OnEnable()
    {
        gameEvent.Register(this);
    }

    private void OnDisable()
    {
        gameEvent.Deregister(this);
    }

    public void RaiseEvent()
    {
        response.Invoke();
    }
}
