/*
 * Asks the player to confirm with an OK/Cancel message box and quits the application only when OK
 * is chosen.
 */
using UnityEngine;

public class ButtonExit : MonoBehaviour
{
    public string messageExit;
    public void Exit()
    {
        MessageBox.instance.Show(messageExit, MessageBoxButtons.OKCancel, result =>
        {
            if (result == MessageBoxResult.OK)
            {
                Application.Quit();
                Debug.Log("Game exit.");
            }
        });
    }
}
