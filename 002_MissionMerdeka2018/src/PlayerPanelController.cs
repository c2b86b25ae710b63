/*
 * Keeps the in-game stats panels for the player entities. Panels sit in a list whose order is the
 * display order: index 0 is the active player, drawn at full scale at the first positioner, and
 * the rest are scaled down at later positioners; a dictionary maps each entity to its panel.
 * Adding instantiates a panel, appends it and wires its click to make it active. Selecting swaps
 * the chosen panel into slot 0 and tells the characters manager to switch players, and removing
 * destroys a panel and lays out the rest again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PlayerPanelController : Singleton<PlayerPanelController>
{
    #region editor properties
    public GameObject content;
    public PlayerStatsPanelController playerStatsPanelPrefab;
    /// <summary>
    /// One positioner per slot; there must be at least as many positioners as panels, since a
    /// panel's list index picks its positioner.
    /// </summary>
    public Transform[] playerStatsPanelPositioner;
    /// <summary>
    /// Scale for every panel not in slot 0.
    /// </summary>
    public float inactiveStatsPanelScale = 0.8f;
    #endregion

    #region private properties
    private List<PlayerStatsPanelController> playerStatsPanels = new List<PlayerStatsPanelController>();
    private Dictionary<PlayerEntity, PlayerStatsPanelController> playerStatsPanelsLookup = new Dictionary<PlayerEntity, PlayerStatsPanelController>();
    #endregion

    #region public methods
    public void ToggleActive(bool active)
    {
        content.SetActive(active);
    }

    public void AddPlayerStatsPanel(PlayerEntity playerEntity)
    {
        PlayerStatsPanelController playerStatsPanel = Instantiate(playerStatsPanelPrefab);
        playerStatsPanel.Initialize(playerEntity);
        playerStatsPanels.Add(playerStatsPanel);
        // Dictionary.Add throws if this entity already has a panel, so each entity may be added
        // only once.
        playerStatsPanelsLookup.Add(playerEntity, playerStatsPanel);
        // The parent is set before layout so localPosition is taken relative to the content
        // object.
        playerStatsPanel.transform.SetParent(content.transform);

        UpdateStatsPanelTransform(playerStatsPanel);

        // The lambda captures this panel, so each button activates its own panel.
        playerStatsPanel.button.onClick.AddListener(() =>
        {
            OnStatsPanelClick(playerStatsPanel);
        });
    }

    public void RemovePlayerStatsPanel(PlayerEntity playerEntity)
    {
        var playerStatsPanel = default(PlayerStatsPanelController);
        // An entity without a panel is ignored.
        playerStatsPanelsLookup.TryGetValue(playerEntity, out playerStatsPanel);

        if (playerStatsPanel == null)
        {
            return;
        }

        var isActiveStatsPanel = false;
        if (GetActivePlayerStatsPanel() == playerStatsPanel)
        {
            isActiveStatsPanel = true;
        }

        playerStatsPanels.Remove(playerStatsPanel);
        playerStatsPanelsLookup.Remove(playerEntity);

        Destroy(playerStatsPanel.gameObject);

        if (isActiveStatsPanel && playerStatsPanels.Count > 0)
        {
            SetActivePlayerStatsPanel(playerStatsPanels[0]);
        }

        // Panels after the removed one move up a slot, so all of them are laid out again;
        // whichever becomes index 0 gets full scale.
        for (int i = 0; i < playerStatsPanels.Count; i++)
        {
            UpdateStatsPanelTransform(playerStatsPanels[i]);
        }
    }

    public void SwapPlayerStatsPanel(PlayerEntity currentEntity, PlayerEntity otherEntity)
    {
        // Uses the indexer, so currentEntity must have a panel; the panel keeps its slot but is
        // re-keyed and re-initialized for otherEntity.
        var playerStatsPanel = playerStatsPanelsLookup[currentEntity];

        if (playerStatsPanel != null)
        {
            playerStatsPanelsLookup.Remove(currentEntity);
            playerStatsPanelsLookup.Add(otherEntity, playerStatsPanel);

            playerStatsPanel.Initialize(otherEntity);
        }
    }

    private void UpdateStatsPanelTransform(PlayerStatsPanelController playerStatsPanel)
    {
        // Slot 0 gets scale 1 and every other slot gets inactiveStatsPanelScale; with the default
        // 0.8, a panel in slot 2 is drawn at 80% at the third positioner.
        int index = playerStatsPanels.IndexOf(playerStatsPanel);
        Transform playerStatsPanelPositioner = this.playerStatsPanelPositioner[index];
        playerStatsPanel.transform.localPosition = playerStatsPanelPositioner.localPosition;
        Vector3 scale = Vector3.one * (index == 0 ? 1 : inactiveStatsPanelScale);
        playerStatsPanel.transform.localScale = scale;
    }

    public void SetActivePlayerStatsPanel(PlayerEntity playerEntity)
    {
        SetActivePlayerStatsPanel(playerStatsPanelsLookup[playerEntity]);
    }

    /// <summary>
    /// Swaps the chosen panel with slot 0. With [A, B, C] and C chosen at index 2, replacing index
    /// 0 gives [C, B, C], then replacing index 2 gives [C, B, A]. Only the two swapped panels are
    /// laid out again, and B keeps its place.
    /// </summary>
    public void SetActivePlayerStatsPanel(PlayerStatsPanelController playerStatsPanel)
    {
        int index = playerStatsPanels.IndexOf(playerStatsPanel);

        // The panel is already active, so there is no swap and no player switch.
        if (index == 0)
        {
            return;
        }

        PlayerStatsPanelController selectedPlayerStatsPanel = playerStatsPanels[index];
        PlayerStatsPanelController defaultPlayerStatsPanel = playerStatsPanels[0];

        playerStatsPanels.RemoveAt(0);
        playerStatsPanels.Insert(0, selectedPlayerStatsPanel);

        playerStatsPanels.RemoveAt(index);
        playerStatsPanels.Insert(index, defaultPlayerStatsPanel);

        UpdateStatsPanelTransform(selectedPlayerStatsPanel);
        UpdateStatsPanelTransform(defaultPlayerStatsPanel);

        PlayerCharactersManager.instance.SwitchPlayer(selectedPlayerStatsPanel.playerEntity);
    }

    /// <summary>
    /// The active panel is whatever sits at index 0; this requires at least one panel.
    /// </summary>
    public PlayerStatsPanelController GetActivePlayerStatsPanel()
    {
        return playerStatsPanels[0];
    }

    public void TogglePlayerStatsPanel(PlayerEntity playerEntity, bool active)
    {
        playerStatsPanelsLookup[playerEntity].gameObject.SetActive(active);
    }

    /// <summary>
    /// Only the active panel shows the indicator; calls for any other entity do nothing.
    /// </summary>
    public void DisplayEnergyInsufficientIndicatorForActivePlayer(PlayerEntity playerEntity)
    {
        var activePlayerStatsPanel = GetActivePlayerStatsPanel();
        if (activePlayerStatsPanel.playerEntity == playerEntity)
        {
            activePlayerStatsPanel.sliderEnergy.DisplayEnergyInsufficientIndicator();
        }
    }
    #endregion

    #region private methods
    private void OnStatsPanelClick(PlayerStatsPanelController playerStatsPanel)
    {
        // Clicks are ignored while the game is paused.
        if (GameManager.instance.isPaused)
        {
            return;
        }

        SetActivePlayerStatsPanel(playerStatsPanel);
    }
    #endregion
}
