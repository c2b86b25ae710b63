/*
 * Base for usable in-game items. Use runs the item's effect first, then OnUsed, which closes the
 * item menu if the flag is set and the menu instance exists.
 */
using DG.Tweening;
using UnityEngine;

public abstract class InGameItemObject : MonoBehaviour {

    public bool shouldCloseItemMenuAfterUsed;
    
    public virtual void Use() {
        this.UseItem();

        this.OnUsed();
    }

    public abstract void UseItem();

    public virtual void OnUsed() {
        if (this.shouldCloseItemMenuAfterUsed && UIViewSingleton<InGameItemMenuController>.instance != null) {
            UIViewSingleton<InGameItemMenuController>.instance.Close();
        }
    }
}
