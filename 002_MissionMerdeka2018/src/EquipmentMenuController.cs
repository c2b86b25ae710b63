/*
 * Runs a tabbed equipment menu that pauses the game while it is open and shows one child view at a
 * time, starting with index 0. A switch happens only when the current child agrees to close and
 * the target agrees to show; the old child is then closed immediately. Closing the menu first
 * closes the selected child, then waits in a coroutine until that child reports Closed before
 * closing itself.
 */
using System.Collections;

public class EquipmentMenuController : UIViewController
{
    public UIViewController[] menuViewControllers;

    private int selectedMenuViewIndex;
    private bool isClosing;

    public UIViewController selectedMenuViewController
    {
        get
        {
            // Returns null when the index is outside the array.
            UIViewController menuViewController = null;
            if (selectedMenuViewIndex >= 0 && selectedMenuViewIndex < menuViewControllers.Length)
            {
                menuViewController = menuViewControllers[selectedMenuViewIndex];
            }
            return menuViewController;
        }
    }

    public void SwitchMenuView(int menuViewIndex)
    {
        if (menuViewIndex < 0 || menuViewIndex >= menuViewControllers.Length)
        {
            return;
        }
        // Reselecting the tab already shown does nothing.
        if (selectedMenuViewIndex == menuViewIndex)
        {
            return;
        }
        if (selectedMenuViewController != null && !selectedMenuViewController.CanCloseView())
        {
            return;
        }
        UIViewController menuViewController = menuViewControllers[menuViewIndex];
        if (menuViewController != null && !menuViewController.CanShowView())
        {
            return;
        }
        selectedMenuViewController.CloseImmediately();
        menuViewController.Show();
        selectedMenuViewIndex = menuViewIndex;
    }

    public override bool CanCloseView()
    {
        // A child that is still open or closing can veto closing the whole menu.
        if (selectedMenuViewController.viewState != ViewState.Closed && !selectedMenuViewController.CanCloseView())
        {
            return false;
        }
        return base.CanCloseView();
    }

    public override void Close()
    {
        if (!CanCloseView())
        {
            return;
        }
        // isClosing stops a second Close from starting another coroutine while the first one is
        // still waiting.
        if (isClosing)
        {
            return;
        }
        StartCoroutine(CloseAfterSelectedMenuClosed());
    }

    IEnumerator CloseAfterSelectedMenuClosed()
    {
        isClosing = true;
        selectedMenuViewController.Close();
        // Checks once per frame until the child has fully closed.
        while (selectedMenuViewController.viewState != ViewState.Closed)
        {
            yield return null;
        }
        isClosing = false;
        base.Close();
    }

    protected override void ActivateView()
    {
        base.ActivateView();
        GameManager.instance.PauseGame();
        // Each opening starts on the first child, whatever was selected last time.
        selectedMenuViewIndex = 0;
        selectedMenuViewController.Show();
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();
        for (int i = 0; i < menuViewControllers.Length; i++)
        {
            // Closes every child, not only the selected one, so none is left open when the menu
            // reopens.
            menuViewControllers[i].CloseImmediately();
        }
        GameManager.instance.ResumeGame();
    }
}
