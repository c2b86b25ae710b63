/*
 * Singleton HUD for the robot. Start puts icons from the equipment map on the virtual pad's gadget
 * and primary buttons, and remembers which gadget button holds the mega laser. It also subscribes
 * to the robot's hurt and death events and to HUD activation. Each Update refreshes ammo counts,
 * energy fill, laser cooldown and HP percent, and enters the warning animation once when HP falls
 * to the threshold. Hurt flashes a fading overlay, death shuts the HUD down, and activation shows
 * the pad and moves the HUD under the pad's content.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RobotHUDController : Singleton<RobotHUDController>
{
    public RobotHUDAnimationController hudAnimationController;

    public RobotPlayerEntity robotPlayer;
    public List<RobotEquipmentButtonMapEntry> robotEquipmentButtonMap;

    public RobotMachineGun equipment_MachineGun;
    public RobotMissileLauncher equipment_MissileLauncher;
    public RobotMegaLaser equipment_MegaLaser;

    public Text textHP;
    public Text textAmmo_MachineGun;
    public Text textAmmo_Missile;
    public Text textAmmo_Laser;
    public Image energySlider;

    public Image hurtOverlay;
    public float hurtOverlayTweenDuration = 0.3f;
    public AnimationCurve hurtOverlayTweenCurve;

    public int warningHpPercent = 10;
    
    GadgetButton buttonLaser;
    bool isInWarningState = false;

    private void Start()
    {
        // ActionButton UI에 사용중인 무기 아이콘 입력.
        GadgetButton[] gadgetButtons = Singleton<VirtualPadController>.instance.actionPanelController.gadgetButtons;
        // Button i pairs with the gadget equipped in slot i. That gadget's gameObject is read
        // directly, so each button index needs an equipped gadget.
        for (int i = 0; i < gadgetButtons.Length; i++)
        {
            Gadget gadgetData = robotPlayer.playerActionController.GetEquippedGadget(i);

            RobotEquipmentButtonMapEntry equipmentMapEntry =
                FindRobotEquipmentButtonMapEntry(gadgetData.gameObject);

            if (equipmentMapEntry != null)
            {
                gadgetButtons[i].SetCustomIconImage(equipmentMapEntry.buttonIconSprite);
            }

            // Mega laser..
            if (gadgetData == equipment_MegaLaser)
            {
                // UpdateContent sends the laser cooldown to this button every frame, so the laser
                // is expected in one of the gadget slots.
                buttonLaser = gadgetButtons[i];
            }
        }

        // 기본공격 버튼 아이콘 변경하기.
        RobotEquipmentButtonMapEntry primaryEquipMap =
            FindRobotEquipmentButtonMapEntry(robotPlayer.playerActionController.equippedWeapon.gameObject);
        if (primaryEquipMap != null)
        {
            Singleton<VirtualPadController>.instance.actionPanelController.primaryActionButton.SetCustomIconImage(primaryEquipMap.buttonIconSprite);
        }

        // 로봇이 공격받으면 이벤트 호출.
        robotPlayer.HurtEvent += OnRobotPlayerHurt;
        robotPlayer.DeathEvent += OnRobotPlayerDestroyed;

        hudAnimationController.ActivatedEvent += OnHUDActivated;
    }

    void OnHUDActivated()
    {
        Singleton<VirtualPadController>.instance.ToggleActive(true);

        // 버츄얼 패드 컨트롤러 하위에 배치.
        transform.SetParent(Singleton<VirtualPadController>.instance.content.transform, true);
        transform.SetAsLastSibling();
    }

    private void Update()
    {
        UpdateContent();
    }

    void UpdateContent()
    {
        textAmmo_MachineGun.text = equipment_MachineGun.stats.currentAmmo.ToString();
        textAmmo_Missile.text = equipment_MissileLauncher.stats.currentAmmo.ToString();
        textAmmo_Laser.text = equipment_MegaLaser.stats.currentAmmo.ToString();
        energySlider.fillAmount = robotPlayer.energy / robotPlayer.energyMax;

        buttonLaser.cooldownCountdownProgress = equipment_MegaLaser.stats.cooldownCountdownProgress;

        // HP
        int hpInt = Mathf.RoundToInt((float)robotPlayer.hp / robotPlayer.hpMax * 100.0f);
        textHP.text = hpInt.ToString();

        // The flag makes the warning start once. Nothing here clears it, so healing afterwards
        // keeps the warning state.
        if(!isInWarningState && hpInt <= warningHpPercent)
        {
            isInWarningState = true;
            hudAnimationController.EnterWarningState();
        }
    }

    /// <summary>
    /// Linear search by reference. It returns the first matching entry, or null.
    /// </summary>
    private RobotEquipmentButtonMapEntry FindRobotEquipmentButtonMapEntry(GameObject equipmentObject)
    {
        for (int i = 0; i < robotEquipmentButtonMap.Count; i++)
        {
            if (robotEquipmentButtonMap[i].equipmentObject == equipmentObject)
            {
                return robotEquipmentButtonMap[i];
            }
        }

        return null;
    }

    void ShowHurtOverlay()
    {
        // Snaps any running flash to its end without firing its hide callback, so a new hit
        // restarts the flash cleanly.
        hurtOverlay.DOComplete(false);
        hurtOverlay.gameObject.SetActive(true);
        // From() reverses the tween. Alpha runs from 0 to the image's current alpha along the
        // curve, and the overlay is hidden afterwards.
        hurtOverlay
            .DOFade(0, hurtOverlayTweenDuration)
            .SetEase(hurtOverlayTweenCurve)
            .From()
            .OnComplete(() =>
            {
                hurtOverlay.gameObject.SetActive(false);
            });
    }

    private void OnRobotPlayerHurt(Entity entity, Entity attacker)
    {
        ShowHurtOverlay();
    }
    
    private void OnRobotPlayerDestroyed(Entity entity, Entity attacker)
    {
        hudAnimationController.ShutDownHUD();
    }
}
