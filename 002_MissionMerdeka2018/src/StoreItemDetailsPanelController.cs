/*
 * Base details panel that stores the last list item passed to UpdateDetails, for subclasses.
 */
using UnityEngine;

public class StoreItemDetailsPanelController<T> : MonoBehaviour where T : class
{
    protected StoreListItem<T> selectedListItem;

    public virtual void UpdateDetails(StoreListItem<T> listItem)
    {
        selectedListItem = listItem;
    }
}
