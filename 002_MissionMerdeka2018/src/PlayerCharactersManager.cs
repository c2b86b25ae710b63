/*
 * Tracks the player characters in a level, which one is selected and controllable, and their
 * respawn timing. orderedPlayerList holds the selectable characters sorted by an order key, and
 * selectedPLayerIndex indexes into its values. _allPlayers also keeps characters that RemovePlayer
 * took out of selection. SwitchPlayer gives control to one character, points the camera, virtual
 * pad and stats panel at it, and raises PlayerChangedEvent. Characters added before Start get
 * their panels and a first selection in Start; characters added later join uncontrollable, with a
 * panel of their own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class PlayerCharactersManager : Singleton<PlayerCharactersManager> {
    private bool isInitialized;

    private List<PlayerEntity> _allPlayers = new List<PlayerEntity>();

    /// <summary>
    /// Keys are order values, so players lists characters in ascending key order rather than
    /// insertion order, and keys must be unique.
    /// </summary>
    private SortedList<int, PlayerEntity> orderedPlayerList = new SortedList<int, PlayerEntity>();

    /// <summary>
    /// Index into players, not a key of orderedPlayerList.
    /// </summary>
    private int selectedPLayerIndex;

    public float playerRespawnDelay = 1.0f;

    public float playerRespawnActivationDelay = 0.5f;

    public event Action<CharacterId> PlayerChangedEvent;

    public List<PlayerEntity> allPlayers {
        get {
            return _allPlayers;
        }
        private set {
            _allPlayers = value;
        }
    }

    public IList<PlayerEntity> players {
        get {
            return orderedPlayerList.Values;
        }
    }

    public PlayerEntity selectedPlayer {
        get {
            // Returns null for an out-of-range index, for example before anyone is added or after
            // the list empties.
            if (players == null || selectedPLayerIndex < 0 || selectedPLayerIndex >= players.Count) {
                return null;
            }
            return players[selectedPLayerIndex];
        }
    }

    private void Start() {
        isInitialized = true;

        // Players added before Start skipped panel creation and control toggling in AddPlayer, so
        // they are handled here, and the first one in order is selected.
        if (players != null && players.Count > 0) {
            for (int i = 0; i < players.Count; i++) {
                PlayerPanelController.instance.AddPlayerStatsPanel(players[i]);
            }
            SwitchPlayer(0);
        }
    }

    public PlayerEntity GetSelectablePlayer(CharacterId playerId) {
        for (int i = 0; i < players.Count; i++) {
            if (players[i].characterId == playerId) {
                return players[i];
            }
        }
        return null;
    }

    public PlayerEntity GetPlayer(CharacterId playerId) {
        for (int i = 0; i < allPlayers.Count; i++) {
            if (allPlayers[i].characterId == playerId) {
                return allPlayers[i];
            }
        }
        return null;
    }

    public void AddPlayer(PlayerEntity playerEntity, int order) {
        // An entity already in the ordered list is ignored; an order key already used by another
        // entity makes SortedList.Add throw ArgumentException.
        if (orderedPlayerList.ContainsValue(playerEntity)) {
            return;
        }
        orderedPlayerList.Add(order, playerEntity);
        if (!allPlayers.Contains(playerEntity)) {
            allPlayers.Add(playerEntity);
        }

        if (isInitialized) {
            TogglePlayerControllability(playerEntity, false);
            PlayerPanelController.instance.AddPlayerStatsPanel(playerEntity);
        }
    }

    public void AddPlayer(PlayerEntity playerEntity) {
        if (players.Contains(playerEntity)) {
            return;
        }

        var order = 0;
        if (orderedPlayerList.Count > 0) {
            // Appends after the highest key: with keys 0, 1 and 5 the new player gets 6.
            order = orderedPlayerList.Keys[orderedPlayerList.Count - 1] + 1;
        }
        
        AddPlayer(playerEntity, order);
    }

    public void RemovePlayer(PlayerEntity playerEntity) { 
        var index = players.IndexOf(playerEntity);
        if (index == -1) {
            return;
        }

        // Selection follows the same character where possible. Removing an entry before it shifts
        // the index down by one. Removing the selected entry picks whoever now sits at that index,
        // or the last entry if it was at the end.
        var shouldReselect = false;
        if (index == selectedPLayerIndex) {
            shouldReselect = true;
        } else if (index < selectedPLayerIndex) {
            selectedPLayerIndex--;
        }
        orderedPlayerList.RemoveAt(index);

        // If the list becomes empty, no switch happens and the stale index makes selectedPlayer
        // return null.
        if (shouldReselect && orderedPlayerList.Count > 0) {
            var reselectIndex = Mathf.Clamp(index, 0, orderedPlayerList.Count - 1);
            SwitchPlayer(reselectIndex);
        }
        PlayerPanelController.instance.RemovePlayerStatsPanel(playerEntity);
    }

    public void SwitchNextControllableCharacter() {
        if (players.Count <= 1) {
            return;
        }

        // Wraps around: with 3 players and index 2 selected, the next index is (2 + 1) % 3 = 0.
        var playerIndex = (selectedPLayerIndex + 1) % players.Count;
        SwitchPlayer(playerIndex);
    }

    public void SwitchPlayer(CharacterId playerId) {
        var player = GetSelectablePlayer(playerId);
        if (player != null) {
            SwitchPlayer(player);
        }
    }

    public void SwitchPlayer(PlayerEntity playerEntity) {
        // The entity must be in players, because the int overload indexes players directly.
        SwitchPlayer(players.IndexOf(playerEntity));
    }

    /// <summary>
    /// index must be within players. Every other selectable character loses control before the
    /// camera, pad and panel move to the chosen one.
    /// </summary>
    public void SwitchPlayer(int index) {
        this.selectedPLayerIndex = index;

        for (int i = 0; i < players.Count; i++) {
            TogglePlayerControllability(players[i], (i == index));
        }

        var playerEntity = players[index];
        MainCameraController.instance.SetTarget(playerEntity.transform);

        VirtualPadController.instance.ChangeVirtualPad(playerEntity.virtualPadType);
        VirtualPadController.instance.UpdatePrimaryActionButton();
        VirtualPadController.instance.UpdateGadgetButtons();

        PlayerPanelController.instance.SetActivePlayerStatsPanel(playerEntity);

        if (PlayerChangedEvent != null) {
            PlayerChangedEvent(playerEntity.characterId);
        }
    }

    /// <summary>
    /// Replaces currentEntity with otherEntity under the same order key and in allPlayers.
    /// otherEntity is moved to the old pose, optionally takes the old stats, becomes the active
    /// GameObject and takes over the stats panel. If currentEntity is not in the ordered list,
    /// nothing changes.
    /// </summary>
    public void SwapEntity(PlayerEntity currentEntity, PlayerEntity otherEntity, bool preserveCurrentEntityStats) {
        if (currentEntity == otherEntity) {
            return;
        }
        if (currentEntity == null || otherEntity == null) {
            return;
        }

        for (int i = 0; i < orderedPlayerList.Count; i++) {
            var key = orderedPlayerList.Keys[i];
            var value = orderedPlayerList[key];
            if (value == currentEntity) {
                // The list is changed inside the loop, which works only because the loop breaks
                // right after this replacement.
                orderedPlayerList.Remove(key);
                orderedPlayerList.Add(key, otherEntity);

                allPlayers.Remove(currentEntity);
                allPlayers.Add(otherEntity);

                if (preserveCurrentEntityStats) {
                    otherEntity.CopyStats(currentEntity);
                }
                otherEntity.transform.position = currentEntity.transform.position;
                otherEntity.transform.rotation = currentEntity.transform.rotation;
                otherEntity.gameObject.SetActive(true);
                currentEntity.gameObject.SetActive(false);

                PlayerPanelController.instance.SwapPlayerStatsPanel(currentEntity, otherEntity);

                // Checked after the replacement, through the selected index, so the new entity
                // takes input, camera and pad only if its slot is the selected one.
                if (selectedPlayer == otherEntity) {
                    VirtualPadController.instance.ChangeVirtualPad(otherEntity.virtualPadType);
                    VirtualPadController.instance.UpdatePrimaryActionButton();
                    VirtualPadController.instance.UpdateGadgetButtons();
                    MainCameraController.instance.SetTarget(otherEntity.transform);
                    TogglePlayerControllability(otherEntity, true);
                } else {
                    TogglePlayerControllability(otherEntity, false);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Gaining control turns the controller's physics off. Losing control cancels pending movement
    /// input and ends any interaction whose target is the selected player's GameObject.
    /// </summary>
    private void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl) {
        playerEntity.characterController.canControl = canControl;
        playerEntity.actionController.enabled = canControl;

        if (canControl) {
            playerEntity.characterController.TogglePhysics(false);
        } else {
            playerEntity.characterController.CancelMovementInput();
            var interactableObject = playerEntity.actionController.GetInteractingTarget();
            if (interactableObject != null && interactableObject.gameObject == selectedPlayer.gameObject)  {
                playerEntity.actionController.ForceEndInteraction();
            }
        }
    }

    #region Respawn/Revive
    
    public void RespawnPlayer(PlayerEntity playerEntity, int respawnDamage = 0) {
        StartCoroutine(RespawningPlayer(playerEntity, respawnDamage));
    }
    
    /// <summary>
    /// Waits playerRespawnDelay seconds and then runs the entity's own Respawn with the activation
    /// delay and the given damage. Revival skips that wait and passes zero damage with the last
    /// flag set to true.
    /// </summary>
    private IEnumerator RespawningPlayer(PlayerEntity playerEntity, int respawnDamage) {
        yield return new WaitForSeconds(playerRespawnDelay);
        
        yield return StartCoroutine(playerEntity.Respawn(playerRespawnActivationDelay, respawnDamage, false));
    }
    
    public void ReviveDeadPlayers() {
        for (int i = 0; i < players.Count; i++) {
            // Only selectable players with hp at or below zero are revived, each in its own
            // coroutine.
            if (players[i].hp <= 0) {
                RevivePlayer(players[i]);
            }
        }
    }

    public void RevivePlayer(PlayerEntity playerEntity) {
        StartCoroutine(RevivingPlayer(playerEntity));
    }

    private IEnumerator RevivingPlayer(PlayerEntity playerEntity) {
        yield return StartCoroutine(playerEntity.Respawn(playerRespawnActivationDelay, 0, true));
    }

    #endregion

}
