/*
 * Chooses and spawns the visible model for a player entity, then points the animator controller,
 * entity renderer and flasher at it. Start prefers a model named by initialSelectedModelName when
 * that differs from the default model already placed, and destroys that default. Otherwise it
 * keeps the default. Failing both, it loads the character's default costume. SetPlayerModel swaps
 * in a prefab loaded by name. OnPlayerModelSet, which subclasses extend, rewires references and
 * raises PlayerModelSetEvent.
 */
using UnityEngine;

public class PlayerCostumeController : MonoBehaviour
{
    /// <summary>
    /// Raised after animator, renderer and flasher already point at the new model.
    /// </summary>
    public event System.Action<PlayerModel> PlayerModelSetEvent;

    public PlayerEntity playerEntity;
    public PlayerModel selectedPlayerModel { get; private set; }
    public PlayerAnimatorController playerAnimatorController;
    public PlayerModel defaultPlayerModel;
    public string initialSelectedModelName;

    void Start()
    {
        if (selectedPlayerModel == null)
        {
            string defaultPlayerModelName = defaultPlayerModel != null ? defaultPlayerModel.name : null;
            // Example: initial name "A" and default named "B" loads A and destroys B. An empty
            // initial name, or one equal to B, keeps B.
            if (!string.IsNullOrEmpty(initialSelectedModelName) && initialSelectedModelName != defaultPlayerModelName)
            {
                SetPlayerModel(initialSelectedModelName);

                if (defaultPlayerModel != null)
                    Destroy(defaultPlayerModel.gameObject);
            }
            else if (defaultPlayerModel != null)
            {
                selectedPlayerModel = defaultPlayerModel;
                OnPlayerModelSet();
            }
        }

        // Fallback when no model resulted above, such as no default and no name, or a failed load.
        if (selectedPlayerModel == null)
        {
            PlayerInfo playerInfo = PlayerInfoManager.GetPlayerInfo(playerEntity.characterId);
            if (playerInfo != null)
            {
                SetPlayerModel(playerInfo.defaultCostumeId);
            }
        }
    }

    void SetPlayerModel(string modelName)
    {
        // Asking for the model already shown does nothing.
        if (selectedPlayerModel != null && selectedPlayerModel.name == modelName)
            return;

        if (selectedPlayerModel != null)
        {
            // The old model is removed before loading, so a failed load below leaves the player
            // with no model.
            Destroy(selectedPlayerModel.gameObject);
            selectedPlayerModel = null;
        }

        GameObject modelPrefab = PlayerInfoManager.LoadPlayerModelPrefab(modelName);
        if (modelPrefab == null)
        {
            Debug.LogError("Failed to load player model prefab: " + modelName);
            return;
        }

        GameObject modelObject = Instantiate(modelPrefab);
        // Names the instance after the prefab instead of the "(Clone)" name, so the name check
        // above can match it later.
        modelObject.name = modelPrefab.name;

        // false keeps the instance's local values, which are then set explicitly.
        modelObject.transform.SetParent(transform, false);
        modelObject.transform.localPosition = modelPrefab.transform.position;
        modelObject.transform.localRotation = modelPrefab.transform.rotation;

        selectedPlayerModel = modelObject.GetComponent<PlayerModel>();

        OnPlayerModelSet();
    }

    protected virtual void OnPlayerModelSet()
    {
        playerAnimatorController.animator = selectedPlayerModel.animator;
        playerEntity.mainRenderer = selectedPlayerModel.mainRenderer;

        // Flashing is redirected to the new renderer only when the flasher is a RendererFlasher.
        RendererFlasher rendererFlasher = playerEntity.objectFlasher as RendererFlasher;
        if (rendererFlasher != null)
        {
            rendererFlasher.ClearRenderers();
            rendererFlasher.AddRenderer(playerEntity.mainRenderer);
        }

        if (PlayerModelSetEvent != null)
            PlayerModelSetEvent(selectedPlayerModel);
    }
}
