/*
 * A floor pressure switch that turns on when a player or enemy enters its relayed trigger. With
 * turnOffIfNothingAbove set, it tracks those entities and turns off once none remain. Entities
 * leave the list through exit events or through Update pruning entries that are destroyed,
 * deactivated or lost their collider. The switch stays on if the door is open and
 * dontTurnOffIfDoorIsOpened is set. Without turnOffIfNothingAbove, the switch stays on after the
 * first press. The switch material follows the on state.
 */
using System.Collections.Generic;
using UnityEngine;

public class FloorSwitch : Switch
{
    public CollisionMessageRelay switchTrigger;
    public bool dontTurnOffIfDoorIsOpened;
    public Renderer switchRenderer;
    public Material switchMaterialOff;
    public Material switchMaterialOn;
    public bool turnOffIfNothingAbove = true;

    /// <summary>
    /// Each tracked entity maps to the collider that entered first. Both collections are only
    /// filled when turnOffIfNothingAbove is set.
    /// </summary>
    private List<Entity> triggerEntities = new List<Entity>();
    private Dictionary<Entity, Collider> triggerColliderLookup = new Dictionary<Entity, Collider>();

    private void Start()
    {
        switchTrigger.TriggerEnterEvent += OnSwitchTriggerEnter;
        switchTrigger.TriggerExitEvent += OnSwitchTriggerExit;
    }

    protected override void Update()
    {
        base.Update();

        // Unity sends no trigger exit for objects that are destroyed or deactivated. This pass
        // removes such entries, along with ones whose recorded collider is gone or disabled.
        if (turnOffIfNothingAbove && isOn && triggerEntities.Count > 0)
        {
            for (int i = 0; i < triggerEntities.Count; ++i)
            {
                bool shouldRemove = false;
                if (triggerEntities[i] == null)
                {
                    shouldRemove = true;
                }
                else
                {
                    if (!triggerEntities[i].gameObject.activeInHierarchy)
                    {
                        shouldRemove = true;
                    }
                    Collider collider = triggerColliderLookup[triggerEntities[i]];
                    if (collider == null || !collider.enabled)
                    {
                        shouldRemove = true;
                    }
                }

                if (shouldRemove)
                {
                    triggerColliderLookup.Remove(triggerEntities[i]);
                    triggerEntities.RemoveAt(i);
                    // Steps back after RemoveAt so the entry shifted into slot i is still checked.
                    i--;
                }
            }

            bool shouldTurnOff = true;
            if (door != null && door.isOpened && dontTurnOffIfDoorIsOpened)
            {
                shouldTurnOff = false;
            }
            if (shouldTurnOff && triggerEntities.Count == 0)
            {
                isOn = false;
            }
        }
    }

    private void OnSwitchTriggerEnter(CollisionMessageRelay sender, Collider otherCollider)
    {
        // Only players and enemies press the switch.
        Entity entity = otherCollider.GetComponent<PlayerEntity>();
        if (entity == null)
        {
            entity = otherCollider.GetComponent<Enemy>();
        }
        if (entity != null)
        {
            if (turnOffIfNothingAbove)
            {
                if (!triggerEntities.Contains(entity))
                {
                    triggerEntities.Add(entity);
                    triggerColliderLookup.Add(entity, otherCollider);
                }
            }
            isOn = true;
        }
    }

    private void OnSwitchTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        if (!turnOffIfNothingAbove)
        {
            return;
        }

        // Exit looks up any Entity, but only entities added on enter are in the list, so other
        // entities remove nothing.
        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity != null)
        {
            triggerEntities.Remove(entity);
            triggerColliderLookup.Remove(entity);

            bool shouldTurnOff = true;
            if (door != null && door.isOpened && dontTurnOffIfDoorIsOpened)
            {
                shouldTurnOff = false;
            }
            if (shouldTurnOff && triggerEntities.Count == 0)
            {
                isOn = false;
            }
        }
    }

    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        switchRenderer.material = isOn ? switchMaterialOn : switchMaterialOff;
    }
}
