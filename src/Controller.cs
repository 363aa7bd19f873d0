/*
 * Input source whose Update calls the subclass's GetInputDirection every frame. Its three events
 * start as empty delegates, so raising them needs no null check.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class Controller : MonoBehaviour
{
    public UnityAction<Vector2> OnDirectionReceived = delegate { };
    public UnityAction<Vector2> OnInputDown = delegate { };
    public UnityAction<Vector2> OnInputUp = delegate { };

    public void Update()
    {
        GetInputDirection();
    }

    protected abstract void GetInputDirection();
}
