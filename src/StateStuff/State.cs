/*
 * Base for a state of owner type T. StateMachine calls EnterState when switching in, UpdateState
 * on each tick and ExitState when switching out.
 */
using UnityEngine;

namespace StateStuff
{
    public abstract class State<T>
    {
        public abstract void EnterState(T Owner);
        public abstract void ExitState(T Owner);
        public abstract void UpdateState(T Owner);
    }
}
