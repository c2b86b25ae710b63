/// <summary>
/// Upgrade store screen that, after each upgrade, refreshes the currency display and shows the
/// level-up panel.
/// </summary>
public class UpgradePanelController : StorePanelController<UpgradeItem>
{
    public ViewController levelUpPanelController;

    protected override void Start()
    {
        base.Start();

        (detailsPanelController as UpgradeItemDetailsPanelController).ItemUpgradedEvent += OnItemUpgraded;
    }

    private void OnItemUpgraded()
    {
        storeCurrencyPanelController.UpdateCurrencyDisplay();

        levelUpPanelController.Show();
    }
}
