/*
 * Shows the scene's pop-up message view once any scene transition has finished, but only when
 * PopUpMessageLoader reports a new message.
 */
using System.Collections;
using UnityEngine;

public class PopUpMessageEvent : GameEventObject
{
    public override IEnumerator Play()
    {
        if (!Singleton<PopUpMessageLoader>.instance.HasNewPopUpMessage())
            yield break;
        while (GameSceneManager.IsTransitioning())
        {
            yield return null;
        }
        var popUpView = Object.FindObjectOfType<PopUpMessageViewController>();
        Debug.Log(popUpView);
        if (popUpView != null)
        {
            // Play ends right after Show, so the queue moves on without waiting for the pop-up to
            // close.
            popUpView.Show();
        }
    }
}
