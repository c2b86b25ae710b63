/*
 * A switch that turns on when a projectile enters a separate trigger object, relayed through
 * CollisionMessageRelay. Once it is on, further trigger entries are ignored.
 */
using UnityEngine;

public class LaserGateSwitch : Switch
{
    public GameObject switchTrigger;
    public Renderer switchRenderer;
    public Material switchMaterialOff;
    public Material switchMaterialOn;

    private IHitable hitableSwitchTrigger;

    void Start()
    {
        switchTrigger.GetComponent<CollisionMessageRelay>().TriggerEnterEvent += delegate (CollisionMessageRelay sender, Collider otherCollider)
        {
            OnTriggerEnter(otherCollider);
        };

        hitableSwitchTrigger = switchTrigger.GetComponent<IHitable>();
    }

    protected virtual void OnTriggerEnter(Collider otherCollider)
    {
        if (isOn)
        {
            return;
        }

        Projectile projectile = otherCollider.GetComponent<Projectile>();

        if (projectile == null)
        {
            return;
        }

        isOn = true;
    }

    /// <summary>
    /// After the base handling, the trigger stops accepting hits while the switch is on, and the
    /// renderer shows the material that matches the state.
    /// </summary>
    protected override void OnValueChanged()
    {
        base.OnValueChanged();

        hitableSwitchTrigger.canHit = !isOn;
        switchRenderer.material = isOn ? switchMaterialOn : switchMaterialOff;
    }
}
