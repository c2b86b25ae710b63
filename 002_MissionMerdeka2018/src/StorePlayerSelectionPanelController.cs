/*
 * Lets the player pick a character for the store through toggle buttons, showing only characters
 * that have debuted. The chosen button is tweened to a fixed positioner and enlarged. At the same
 * time, the previous button moves to the chosen one's old spot at normal scale, so the two swap
 * places. Each accepted selection raises PlayerSelectedEvent with the character id.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class StorePlayerSelectionPanelController : Singleton<StorePlayerSelectionPanelController>
{
    public PlayerToggleButton[] playerToggleButtons;

    public Transform selectedPlayerToggleButtonPositioner;

    public float selectedPlayerToggleButtonScale = 1.2f;
    public float playerToggleButtonTweenDuration = 0.3f;

    public CharacterId selectedPlayerId
    {
        get
        {
            // Undefined until the first selection, so listeners can tell that nothing is chosen
            // yet.
            if (selectedPlayerToggleButton == null)
                return CharacterId.Undefined;

            return selectedPlayerToggleButton.playerId;
        }
    }

    private PlayerToggleButton selectedPlayerToggleButton;
    private Sequence playerToggleButtonTweenSequence;

    public event Action<CharacterId> PlayerSelectedEvent;

    private void Start()
    {
        for (int i = 0; i < playerToggleButtons.Length; i++)
        {
            PlayerToggleButton playerToggleButton = playerToggleButtons[i];

            if (GameDataManager.gameData.IsCharacterDebuted(playerToggleButton.playerId))
            {
                playerToggleButton.gameObject.SetActive(true);
                playerToggleButton.onClick.AddListener(() => OnPlayerToggleButtonClick(playerToggleButton));
            }
            else
            {
                playerToggleButton.gameObject.SetActive(false);
            }
        }

        // The first button is selected even if it was hidden because its character has not
        // debuted.
        PlayerToggleButton defaultPlayerToggleButton = playerToggleButtons[0];
        SelectPlayerToggleButton(defaultPlayerToggleButton);
    }

    private void SelectPlayerToggleButton(PlayerToggleButton button)
    {
        if (button == selectedPlayerToggleButton)
            return;

        // Clicks made while a swap is still animating are dropped, so the selection and the event
        // change only after the tween ends.
        if (playerToggleButtonTweenSequence != null && playerToggleButtonTweenSequence.IsPlaying())
            return;

        playerToggleButtonTweenSequence = DOTween.Sequence();
        playerToggleButtonTweenSequence.SetAutoKill(true);

        if (selectedPlayerToggleButton != null)
        {
            // The old selection heads to where the new button sits now, so the two swap positions.
            playerToggleButtonTweenSequence.Insert(0, selectedPlayerToggleButton.transform.DOMove(button.transform.position, playerToggleButtonTweenDuration));
            playerToggleButtonTweenSequence.Insert(0, selectedPlayerToggleButton.transform.DOScale(Vector3.one, playerToggleButtonTweenDuration));
        }

        playerToggleButtonTweenSequence.Insert(0, button.transform.DOMove(selectedPlayerToggleButtonPositioner.position, playerToggleButtonTweenDuration));
        playerToggleButtonTweenSequence.Insert(0, button.transform.DOScale(Vector3.one * selectedPlayerToggleButtonScale, playerToggleButtonTweenDuration));
        playerToggleButtonTweenSequence.Play();

        // Assigned after the tweens are built, because the tweens need the previous button.
        selectedPlayerToggleButton = button;

        if (PlayerSelectedEvent != null)
            PlayerSelectedEvent(selectedPlayerToggleButton.playerId);
    }

    private void OnPlayerToggleButtonClick(PlayerToggleButton button)
    {
        SelectPlayerToggleButton(button);
    }
}
