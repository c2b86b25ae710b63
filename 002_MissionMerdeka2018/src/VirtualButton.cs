/*
 * On-screen button state for polling code. Pointer down sets Down, which LateUpdate turns into
 * Pressed at the end of that frame; pointer up sets Up, which LateUpdate returns to Normal. Down
 * and Up therefore last only for the rest of the frame they are set in, and disabling the button
 * resets it to Normal.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class VirtualButton : MonoBehaviour
{
    public string buttonName;
    public Button button;
    
    public enum State
    {
        Normal,
        Down,
        Pressed,
        Up
    }
    public State state;

    #region MonoBehaviour methods

    private void OnDisable()
    {
        state = State.Normal;
    }

    private void LateUpdate()
    {
        if (state == State.Down)
        {
            ChangeState(State.Pressed);
        }
        else if (state == State.Up)
        {
            state = State.Normal;
        }
    }
    #endregion

    #region private methods
    private void ChangeState(State state)
    {
        this.state = state;
    }
    #endregion

    #region PointerDown and PointerUp
    public void OnPointerDown()
    {
        ChangeState(State.Down);
    }

    public void OnPointerUp()
    {
        ChangeState(State.Up);
    }
    #endregion
}
