/*
 * Keeps one current state for an owner. changeState exits the old state, if any, and then enters
 * the new one, and Update forwards to the current state. Nothing runs until the first changeState,
 * which AI.Start makes.
 */
using UnityEngine;


namespace StateStuff
{
    public class StateMachine<T>
    {
        public T Owner;

        public State<T> currentState { get; private set; }

        public StateMachine(T Owner)
        {
            this.Owner = Owner;
            currentState = null;
        }

        /// <summary>
        /// There is no check for the same state, so switching to the current state runs its
        /// ExitState and then its EnterState again.
        /// </summary>
        public void changeState(State<T> newState)
        {
            if (currentState != null)
            {
                currentState.ExitState(Owner);
            }

            currentState = newState;
            currentState.EnterState(Owner);
        }

        public void Update()
        {
            if (currentState != null)
            {
                currentState.UpdateState(Owner);

            }
        }
    }

  
}
