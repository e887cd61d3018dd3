/*
 * A generic state machine whose states, transitions and callbacks all work on an owner of type T.
 * FSM holds the current state. Each update asks that state for the first transition whose
 * condition holds. If one holds, it switches to that target, running exit and then enter; if none
 * holds, it runs the current state's update. OnStateMachineEnter must run before the first update,
 * because it is what sets the current state.
 */
using System.Collections.Generic;

public delegate bool FSMCondition();

public class FSMTransition<T>
{
    public FSMState<T> Target { get; private set; }
    private FSMCondition condition;

    public FSMTransition(FSMState<T> target, FSMCondition condition)
    {
        Target = target;
        this.condition = condition;
    }

    public bool Check()
    {
        // A null condition makes the transition unconditional, so it fires on every check.
        return condition == null || condition();
    }
}

public class FSMState<T>
{
    private List<FSMTransition<T>> transitions = new List<FSMTransition<T>>();

    public FSMState() { }

    public FSMState(FSMTransition<T>[] trans)
    {
        SetTransitions(trans);
    }

    public void AddTransition(FSMTransition<T> transition)
    {
        transitions.Add(transition);
    }

    public void SetTransitions(FSMTransition<T>[] trans)
    {
        // Copies the array, so later changes to it do not reach the state; null leaves the state
        // with no transitions.
        transitions = trans == null ? new List<FSMTransition<T>>() : new List<FSMTransition<T>>(trans);
    }

    /// <summary>
    /// The first transition whose condition holds, in list order; later conditions are not checked.
    /// </summary>
    public FSMState<T> CheckTransitions()
    {
        foreach (var transition in transitions)
        {
            if (transition.Check())
                return transition.Target;
        }
        return null;
    }

    public virtual void OnStateEnter(T owner) { }
    public virtual void OnStateUpdate(T owner) { }
    public virtual void OnStateExit(T owner) { }
}

public class FSM<T>
{
    private T owner;
    private FSMState<T> initialState;

    public FSMState<T> CurrentState { get; private set; }

    public FSM(T owner, FSMState<T> initialState)
    {
        this.owner = owner;
        this.initialState = initialState;
    }

    public void OnStateMachineEnter()
    {
        CurrentState = initialState;
        CurrentState.OnStateEnter(owner);
    }

    /// <summary>
    /// A state entered in this tick gets its first update in the next one.
    /// </summary>
    public void OnStateMachineUpdate()
    {
        var next = CurrentState.CheckTransitions();
        if (next != null)
            ChangeState(next);
        else
            CurrentState.OnStateUpdate(owner);
    }

    public void ChangeState(FSMState<T> state)
    {
        // Null only before the machine has entered a state, so there is nothing to exit.
        if (CurrentState != null)
            CurrentState.OnStateExit(owner);
        CurrentState = state;
        // A transition back to the same state still runs its exit and then its enter.
        CurrentState.OnStateEnter(owner);
    }
}
