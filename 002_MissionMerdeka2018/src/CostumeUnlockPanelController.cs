/*
 * Costume unlock view. While it is shown, the character transform sits under a placeholder, and
 * when the view deactivates the character returns to its earlier parent. ShakePanel shakes the
 * panel using the configurable duration, strength and vibrato.
 */
using DG.Tweening;
using UnityEngine;

public class CostumeUnlockPanelController : UIViewController
{
    public Transform characterPlaceholder;
    public Transform character;
    public Transform panel;

    private Transform originalCharacterParent;

    public float panelShakeDuration = 0.5f;
    public float panelShakeStrength = 20f;
    public int panelShakeVibrato = 20;

    public Animator animator;

    public override void Show()
    {
        if (CanShowView())
        {
            // The parent is recorded only when the view can actually show. Passing true to
            // SetParent keeps the character's world position while it is reparented.
            originalCharacterParent = character.parent;
            character.SetParent(characterPlaceholder, true);
        }

        base.Show();
    }

    protected override void DeactivateView()
    {
        base.DeactivateView();

        character.SetParent(originalCharacterParent, true);
    }

    private void ShakePanel()
    {
        panel.DOShakePosition(panelShakeDuration, panelShakeStrength, panelShakeVibrato, 90, false, true);
    }
}
