// Stand-in for Prime31's StateKit (Prime31.StateKit): a state machine over a context object, one state instance per type.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31.StateKit
{
    public abstract class SKState<T>
    {
        protected SKStateMachine<T> _machine;
        protected T _context;

        internal void setMachineAndContext(SKStateMachine<T> machine, T context)
        {
            _machine = machine;
            _context = context;
            onInitialized();
        }

        /// <summary>Called once, when the state is added to a machine.</summary>
        public virtual void onInitialized() { }

        public virtual void begin() { }

        /// <summary>Called every update before update(), to decide on a state change.</summary>
        public virtual void reason() { }

        public abstract void update(float deltaTime);

        public virtual void end() { }
    }

    public sealed class SKStateMachine<T>
    {
        public event Action onStateChanged;

        public SKState<T> currentState { get { return _currentState; } }
        public SKState<T> previousState;
        public float elapsedTimeInState;

        readonly T _context;
        SKState<T> _currentState;
        readonly Dictionary<Type, SKState<T>> _states = new Dictionary<Type, SKState<T>>();

        public SKStateMachine(T context, SKState<T> initialState)
        {
            _context = context;
            addState(initialState);
            _currentState = initialState;
            _currentState.begin();
        }

        public void addState(SKState<T> state)
        {
            state.setMachineAndContext(this, _context);
            _states[state.GetType()] = state;
        }

        public void update(float deltaTime)
        {
            elapsedTimeInState += deltaTime;
            _currentState.reason();
            _currentState.update(deltaTime);
        }

        public R getState<R>() where R : SKState<T>
        {
            return (R)Find(typeof(R));
        }

        public R changeState<R>() where R : SKState<T>
        {
            // A state that changes state again in its begin() leaves another one current: then null, as in StateKit.
            return changeState(typeof(R)) as R;
        }

        /// <summary>Ends the current state and begins the one added for <paramref name="newType"/> (or for a subclass of it).
        /// Changing to the current state does nothing.</summary>
        public SKState<T> changeState(Type newType)
        {
            if (_currentState != null && newType.IsInstanceOfType(_currentState) && (_currentState.GetType() == newType || !_states.ContainsKey(newType)))
                return _currentState;

            SKState<T> next = Find(newType);
            if (next == null)
            {
                string error = GetType() + ": state " + newType + " does not exist. Did you forget to add it by calling addState?";
                Debug.LogError(error);
                throw new Exception(error);
            }

            if (_currentState != null) _currentState.end();
            previousState = _currentState;
            _currentState = next;
            _currentState.begin();
            elapsedTimeInState = 0f;
            if (onStateChanged != null) onStateChanged();
            return _currentState;
        }

        SKState<T> Find(Type type)
        {
            SKState<T> state;
            if (_states.TryGetValue(type, out state)) return state;
            foreach (SKState<T> s in _states.Values)
                if (type.IsInstanceOfType(s)) return s;
            return null;
        }
    }
}
