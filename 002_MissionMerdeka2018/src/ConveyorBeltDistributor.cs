using UnityEngine;

/// <summary>
/// Flips the belt's speed sign in a repeating cycle: positiveDirectionCount positive turns, then
/// negativeDirectionCount negative ones.
/// </summary>
public class ConveyorBeltDistributor : MonoBehaviour
{
    public ConveyorBelt conveyorBelt;
    public CollisionMessageRelay[] platformTriggers; // 박스가 플랫폼에서 벗어났을 때만 방향 체크

    public int currentCount;
    public int positiveDirectionCount = 1;
    public int negativeDirectionCount = 1;


    public bool customAffectedPassengerLayers = true;
    [UnityEngine.Serialization.FormerlySerializedAs("AffectedPassengerLayers")]
    public LayerMask affectedPassengerLayers = 0;

    private void Start()
    {
        // conveyorBelt 설정
        if(conveyorBelt == null)
        {
            conveyorBelt = GetComponent<ConveyorBelt>();
        }

        // 트리거 이벤트 구독 및 affectedPassengerLayers 필드 설정
        foreach (CollisionMessageRelay trigger in platformTriggers)
        {
            trigger.TriggerExitEvent += OnPlatformTriggerExit;
        }

        if(!customAffectedPassengerLayers)
        {
            // Only used when not customized; the belt's layers are copied once at Start.
            affectedPassengerLayers = conveyorBelt.passengerLayers;
        }

        // Consumes the first slot of the cycle, so the first exit event uses the second slot.
        DirectionChange(); // 게임 시작시 분배 진행
    }

    private void OnPlatformTriggerExit(CollisionMessageRelay sender, Collider otherCollider)
    {
        if(conveyorBelt == null) { return; }

        // 양방향 트리거 없는지 체크
        if (otherCollider.isTrigger) { return; }

        // 컨베이어 스스로 체크 제외
        if (otherCollider.gameObject == gameObject) { return; }

        // 레이어 체크
        if (!LayerHelper.ContainsLayer(affectedPassengerLayers, otherCollider.gameObject.layer)) { return; }

        Entity entity = otherCollider.GetComponent<Entity>();
        if (entity == null) { return; }

        DirectionChange();
    }

    void DirectionChange()
    {
        // With counts 1 and 1, currentCount runs 0, 1, 0, 1, giving positive, negative, positive
        // in turn.
        if (currentCount < positiveDirectionCount)
        {
            // 현재 컨베이어 벨트 방향 양의 방향으로 설정
            conveyorBelt.SetSpeedPositive();
        }
        else if (currentCount < positiveDirectionCount + negativeDirectionCount)
        {
            // 현재 컨베이어 벨트 방향 음의 방향으로 설정
            conveyorBelt.SetSpeedNegative();
        }

        currentCount++;
        // If both counts are 0 no branch runs and the counter resets every call, leaving speed
        // unchanged.
        if (currentCount >= positiveDirectionCount + negativeDirectionCount)
        {
            currentCount = 0;
        }
    }
}
