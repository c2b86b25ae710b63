/*
 * Owns the active arena platform: it builds a type-to-prefab lookup, instantiates the starting
 * platform and rescans A* pathfinding when the floor changes. Switching runs as a chain of
 * coroutines: open the warp point, wait for the player to touch it, freeze and hide the player,
 * sink the old platform while raising the new one, destroy the old one, then put the player back
 * on the new warp point. isSwitchingPlatform stays true for the whole chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ArenaPlatformType
{
    None = 0,
    Standard,
    Metal,
    Cardboard,
    Rubber,
}

public class ArenaPlatformManager : Singleton<ArenaPlatformManager>
{
    public const float StandardPlatformRadius = 20f;

    public ArenaPlatform[] platformPrefabs;

    public ArenaPlatform currentPlatform { get; private set; }
    public bool isSwitchingPlatform { get; private set; }

    private Dictionary<ArenaPlatformType, ArenaPlatform> platformPrefabLookup;

    private bool playerEnteredWarpPoint;

    #region Core Functions
    public void Initialize(ArenaPlatformType platformType)
    {
        SetUpPlatformPrefabLookup();

        currentPlatform = CreatePlatform(platformType);

        UpdatePathfinding();
    }
    #endregion

    private void SetUpPlatformPrefabLookup()
    {
        platformPrefabLookup = new Dictionary<ArenaPlatformType, ArenaPlatform>();
        foreach (var platformPrefab in platformPrefabs)
        {
            // Prefabs sharing a type overwrite each other, so the last one wins.
            platformPrefabLookup[platformPrefab.type] = platformPrefab;
        }
    }

    private ArenaPlatform GetPlatformPrefab(ArenaPlatformType platformType)
    {
        ArenaPlatform prefab = null;
        if (platformPrefabLookup == null)
        {
            SetUpPlatformPrefabLookup();
        }

        // An unknown type leaves prefab null.
        platformPrefabLookup.TryGetValue(platformType, out prefab);
        return prefab;
    }

    public ArenaPlatform CreatePlatform(ArenaPlatformType platformType)
    {
        var platformPrefab = GetPlatformPrefab(platformType);
        // Instantiated at the prefab's own transform, with no parent.
        var platform = Instantiate(platformPrefab);
        return platform;
    }

    private void DestroyPlatform(ArenaPlatform platform)
    {
        Destroy(platform.gameObject);
    }

    private void UpdatePathfinding()
    {
        // Rescans only when an active A* instance exists, so the graph follows the current floor.
        var astar = Pathfinding.AstarData.active;
        if (astar != null)
        {
            astar.Scan();
        }
    }

    private void OnPlayerEnterWarpPoint(ArenaPlatform platform, PlayerEntity playerEntity)
    {
        playerEnteredWarpPoint = true;
    }

    #region Platform Switching
    public IEnumerator StartSwitchPlatformSequence(ArenaPlatformType newPlatformType)
    {
        isSwitchingPlatform = true;

        yield return StartCoroutine(ActivateWarpPoint());

        yield return StartCoroutine(WaitForPlayerEnterWarpPoint());

        yield return StartCoroutine(TransmitOutPlayer());

        yield return StartCoroutine(TransitionPlatforms(newPlatformType));

        yield return StartCoroutine(TransmitInPlayer());

        isSwitchingPlatform = false;
    }

    private IEnumerator ActivateWarpPoint()
    {
        currentPlatform.ActivateWarpPoint();
        yield return null;
    }

    private IEnumerator WaitForPlayerEnterWarpPoint()
    {
        // Reset before subscribing, so an earlier touch cannot satisfy this wait.
        playerEnteredWarpPoint = false;
        currentPlatform.PlayerEnterWarpPointEvent += OnPlayerEnterWarpPoint;

        while (!playerEnteredWarpPoint)
        {
            yield return null;
        }

        // Unsubscribed once satisfied, so later touches no longer set the flag.
        currentPlatform.PlayerEnterWarpPointEvent -= OnPlayerEnterWarpPoint;
    }

    private IEnumerator TransmitOutPlayer()
    {
        var playerEntity = PlayerCharactersManager.instance.selectedPlayer;
        TogglePlayerControllability(playerEntity, false);
        // Control is removed before the player object is deactivated.
        playerEntity.gameObject.SetActive(false);
        yield return null;
    }

    private IEnumerator TransmitInPlayer()
    {
        var playerEntity = PlayerCharactersManager.instance.selectedPlayer;
        var position = currentPlatform.warpPoint.position;
        // The player is placed on the new platform's warp point before being reactivated.
        playerEntity.transform.position = position;

        playerEntity.gameObject.SetActive(true);
        TogglePlayerControllability(playerEntity, true);
        yield return null;
    }

    private void TogglePlayerControllability(PlayerEntity playerEntity, bool canControl)
    {
        // Toggles both movement control and the action controller.
        playerEntity.playerCharacterController.canControl = canControl;
        playerEntity.playerActionController.enabled = canControl;
    }

    private IEnumerator TransitionPlatforms(ArenaPlatformType newPlatformType)
    {
        // Both platforms exist together during the transition.
        var nextPlatform = CreatePlatform(newPlatformType);

        StartCoroutine(currentPlatform.TransitionOut());
        StartCoroutine(nextPlatform.TransitionIn());

        // Waits until both 3-second tweens have finished.
        while (currentPlatform.isTransitioning || nextPlatform.isTransitioning)
        {
            yield return null;
        }

        // currentPlatform points at the new platform before the rescan runs.
        DestroyPlatform(currentPlatform);
        currentPlatform = nextPlatform;

        UpdatePathfinding();
    }
    #endregion
}
