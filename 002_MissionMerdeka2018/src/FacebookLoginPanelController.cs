/*
 * Signs the player in through FacebookGameServicesManager and raises LoginCompletedEvent in three
 * cases: sign-in and user info are both present, login is skipped, or the view is deactivated.
 * Login subscribes to the manager's events. Each outcome leads to UpdateStateWhenReady, which lets
 * the Loading animation finish one play before it closes the panel on success or shows the failure
 * state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class FacebookLoginPanelController : UIViewController
{
    public event System.Action LoginCompletedEvent;

    public Animator viewAnimator;

    public bool skipLogin = false;

    private readonly int State_Loading = Animator.StringToHash("Loading");
    private readonly int State_LoadingFailed = Animator.StringToHash("LoadingFailed");

    /// <summary>
    /// Counts as complete only when the player is logged in and the user's info has also been
    /// loaded.
    /// </summary>
    public bool IsLoginCompleted()
    {
        return FacebookGameServicesManager.IsLoggedIn() && FacebookGameServicesManager.currentFacebookUser != null;
    }

    private void Start()
    {
        if(skipLogin)
        {
            RaiseLoginCompletedEvent();
            return;
        }

        if (!IsLoginCompleted())
        {
            Show();
        }
        else
        {
            RaiseLoginCompletedEvent();
        }
    }

    private void OnDisable()
    {
        FacebookGameServicesManager.LoginCompletedEvent -= OnLogInCompleted;
        FacebookGameServicesManager.UserInfoLoadedEvent -= OnUserInfoLoaded;
    }

    /// <summary>
    /// Plays the Loading state in every branch. If the player is already logged in with user info
    /// present, no handler is attached, so nothing follows the animation.
    /// </summary>
    public void Login()
    {
        if (!FacebookGameServicesManager.IsLoggedIn())
        {
            FacebookGameServicesManager.LoginCompletedEvent += OnLogInCompleted;
            FacebookGameServicesManager.UserInfoLoadedEvent += OnUserInfoLoaded;
            FacebookGameServicesManager.Login();
        }
        else
        {
            if(FacebookGameServicesManager.currentFacebookUser == null)
            {
                FacebookGameServicesManager.UserInfoLoadedEvent += OnUserInfoLoaded;
                FacebookGameServicesManager.GetCurrentUserInfo();
            }
        }

        viewAnimator.Play(State_Loading);
    }

    private void OnLogInCompleted(bool result)
    {
        FacebookGameServicesManager.LoginCompletedEvent -= OnLogInCompleted;

        // On failure no user info will follow, so its handler is dropped too. On success the
        // user-info handler finishes the flow.
        if (!result)
        {
            FacebookGameServicesManager.UserInfoLoadedEvent -= OnUserInfoLoaded;

            StartCoroutine(UpdateStateWhenReady());
        }
    }

    private void OnUserInfoLoaded(FacebookUser user)
    {
        FacebookGameServicesManager.UserInfoLoadedEvent -= OnUserInfoLoaded;

        StartCoroutine(UpdateStateWhenReady());
    }

    private IEnumerator UpdateStateWhenReady()
    {
        while (true)
        {
            AnimatorStateInfo stateInfo = viewAnimator.GetCurrentAnimatorStateInfo(0);
            // Polls each frame until layer 0 is in Loading and has played it once through, meaning
            // a normalizedTime of 1 or more.
            if (stateInfo.shortNameHash == State_Loading && stateInfo.normalizedTime >= 1)
            {
                break;
            }
            yield return null;
        }

        if (FacebookGameServicesManager.IsLoggedIn() && FacebookGameServicesManager.currentFacebookUser != null)
        {
            OnLoginSucceeded();
        }
        else
        {
            // Being logged in without user info counts as a failure, so the session is logged out
            // before the failed state is shown.
            if (FacebookGameServicesManager.IsLoggedIn())
            {
                FacebookGameServicesManager.LogOut();
            }
            OnLoginFailed();
        }
    }

    private void OnLoginFailed()
    {
        viewAnimator.Play(State_LoadingFailed);
    }

    private void OnLoginSucceeded()
    {
        Close();
    }

    /// <summary>
    /// Success closes the view, which arrives here, so closing the panel by any route raises
    /// LoginCompletedEvent.
    /// </summary>
    protected override void DeactivateView()
    {
        base.DeactivateView();

        RaiseLoginCompletedEvent();
    }

    private void RaiseLoginCompletedEvent()
    {
        if (LoginCompletedEvent != null) LoginCompletedEvent();
    }
}
