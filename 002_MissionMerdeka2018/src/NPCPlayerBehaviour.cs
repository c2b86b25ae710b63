/*
 * Hands a player character over to scripted NPC control. Activate enables this object, resolves
 * the agent from agentPlayerSpawner when none is assigned, and turns off player input and
 * saved-stat application. It also makes the entity invulnerable, removes it from
 * PlayerCharactersManager and disables its hurt camera shake. Deactivate undoes each of these
 * steps, and subclasses layer their own behaviour on top of both.
 */
using UnityEngine;

public class NPCPlayerBehaviour : MonoBehaviour
{
    public PlayerCharacterController agent;
    public PlayerSpawner agentPlayerSpawner;
    public bool activateOnStart;
    public bool attachToAgent;

    protected virtual void Start()
    {
        // This runs before Activate is called, so parenting can use only an agent assigned in the
        // inspector, not one resolved from the spawner.
        if (attachToAgent)
        {
            transform.SetParent(agent.transform);
        }
        
        if (activateOnStart)
        {
            Activate();
        }
    }

    public virtual void Activate()
    {
        gameObject.SetActive(true);
        
        if (agent == null)
        {
            // Obtain player reference from spawner.
            if (agentPlayerSpawner != null)
            {
                if (agentPlayerSpawner.playerEntity != null)
                {
                    agent = agentPlayerSpawner.playerEntity.playerCharacterController;
                }
            }
        }
        
        // When neither the field nor the spawner supplies an agent, Activate only enables the
        // GameObject.
        if (agent == null) return;
        
        agent.shouldProcessInput = false;
        
        var playerActionController = agent.playerActionController as PlayerActionController;
        playerActionController.shouldProcessInput = false;
        playerActionController.shouldApplySavedStats = false;
        playerActionController.playerEntity.infiniteHp = true;
        PlayerCharactersManager.instance.RemovePlayer(playerActionController.playerEntity);
        
        var cameraShake = agent.GetComponent<CameraShakeOnEntityHurt>();
        if (cameraShake != null)
        {
            cameraShake.enabled = false;
        }
    }

    public virtual void Deactivate()
    {
        gameObject.SetActive(false);
        
        if (agent == null) return;
        
        // Restores fixed values rather than saved ones, so any non-default input, stat or hp flags
        // the agent had before Activate are not kept.
        agent.shouldProcessInput = true;

        var playerActionController = agent.playerActionController as PlayerActionController;
        playerActionController.shouldProcessInput = true;
        playerActionController.shouldApplySavedStats = true;
        playerActionController.playerEntity.infiniteHp = false;
        PlayerCharactersManager.instance.AddPlayer(playerActionController.playerEntity);
        
        var cameraShake = agent.GetComponent<CameraShakeOnEntityHurt>();
        if (cameraShake != null)
        {
            cameraShake.enabled = true;
        }
    }
}
