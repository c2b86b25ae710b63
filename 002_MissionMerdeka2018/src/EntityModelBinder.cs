/*
 * Chooses an entity's visual model when it awakes and wires it in. A default model already in the
 * scene wins; otherwise the prefab is instantiated as a child, and with neither, nothing is
 * selected. OnEntityModelSet then initializes the model and gives its Animator to the animator
 * controller and its renderer to the entity. If the entity's flasher is a RendererFlasher, its
 * renderer list is replaced with that renderer before the set event fires.
 */
using UnityEngine;
using System;

public class EntityModelBinder : MonoBehaviour
{
    public Entity entity;
    public EntityAnimatorController animatorController;

    public EntityModel defaultEntityModel;
    public EntityModel modelPrefab;

    public EntityModel selectedEntityModel { get; private set; }

    public event Action<EntityModel> EntityModelSetEvent;

    private void Awake()
    {
        if (defaultEntityModel != null)
        {
            this.selectedEntityModel = defaultEntityModel;
            this.OnEntityModelSet();
        }
        else if (modelPrefab != null)
        {
            this.InstantiateEntityModel();
        }
    }

    private void InstantiateEntityModel()
    {
        if (this.modelPrefab == null)
        {
            return;
        }

        EntityModel model = Instantiate(this.modelPrefab);
        model.name = this.modelPrefab.name;

        // Parented with worldPositionStays false, then given the prefab root's position and
        // rotation as its local pose.
        model.transform.SetParent(transform, false);
        model.transform.localPosition = this.modelPrefab.transform.position;
        model.transform.localRotation = this.modelPrefab.transform.rotation;

        this.selectedEntityModel = model;
        this.OnEntityModelSet();
    }

    protected virtual void OnEntityModelSet()
    {
        this.selectedEntityModel.Initialize(this.entity);

        this.animatorController.animator = this.selectedEntityModel.animator;

        this.entity.mainRenderer = this.selectedEntityModel.mainRenderer;

        RendererFlasher flasher = this.entity.objectFlasher as RendererFlasher;

        if (flasher != null)
        {
            flasher.ClearRenderers();
            flasher.AddRenderer(this.entity.mainRenderer);
        }

        if (this.EntityModelSetEvent != null)
        {
            this.EntityModelSetEvent(this.selectedEntityModel);
        }
    }
}
