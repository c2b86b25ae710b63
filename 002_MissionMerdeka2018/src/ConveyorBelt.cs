/*
 * Moves passengers gathered by the ObjectCarrier base along the belt's forward axis each frame
 * while isOn, and scrolls the belt texture to match. Each frame's displacement is forward * speed
 * * direction * GameTime.deltaTime, so speed sign and direction both flip travel: speed -2 with
 * Backward gives +2 units per second forward. Speed can be set outright, have its sign forced, or
 * ramp toward a target over lerpTime. OnLengthChanged rescales the mesh, trigger and end markers
 * together from length.
 */
using System.Collections;
using UnityEngine;

public class ConveyorBelt : ObjectCarrier, ISwitchable
{
    // 컨베이어 방향
    public enum Direction { Forward = 1, Backward = -1 }

    public Transform belt;
    public Renderer beltRenderer;
    public Transform beltStart;
    public Transform beltEnd;
    
    public float length = 1f;
    public float speed;
    public Direction direction = Direction.Forward;

    public BoxCollider beltTriggerCollider;
    public float extendedBeltTriggerLength = 0.2f; // 컨베이어와 닿은 객체가 자연스럽게 멀어지도록 하기위해 컨베이어 물체 밖으로 살짝 퍼져있는 트리거
    public bool triggerExtendBothSide;

    public float tilingMultiplier = 3f; // 컨베이어 길이에 따라 컨베이어 벨트 텍스처 타일링을 길이에 비례하여 늘림
    public float tilingScrollSpeedMultiplier = -1f; // 컨베이어 스피드에 따라 텍스처가 미끌어지지 않도록 하기위해 표면 오프셋을 이동

    public float lerpTime = 1f;
    [SerializeField]
    private bool _isOn = true;

    private Vector3 velocity;
    private AudioSource soundSource;
    private float currentLerpTime;

    public bool isOn
    {
        get => _isOn;
        set
        {
            _isOn = value;
            if (soundSource != null)
            {
                if (_isOn) { soundSource.Play(); }
                else { soundSource.Stop(); }
            }
        }
    }

    protected override void Start()
    {
        base.Start();

        soundSource = GetComponent<AudioSource>();

        // Re-running the setter after soundSource is fetched starts or stops the sound to match
        // the serialized state.
        isOn = isOn;
        InitializeBeltRenderer();
    }

    private void Update()
    {
        if (!isOn)
        {
            return;
        }

        UpdateMovement();
        UpdateBeltRenderer();
    }
    private void UpdateMovement()
    {
        if(passengers == null || passengers.Count == 0)
        {
            return;
        }

        // A displacement for this frame, not a per-second velocity, handed to each passenger's
        // Move.
        velocity = transform.forward * speed * (int)direction * GameTime.deltaTime;

        for (int i = 0; i < passengers.Count; i++)
        {
            if(passengers[i] == null)
            {
                passengers.RemoveAt(i);
                // Step back so the passenger shifted into slot i is not skipped.
                i--;
                continue;
            }

            passengers[i].Move(velocity);
        }
    }
    private void InitializeBeltRenderer()
    {
        Vector2 mainTextureScale = beltRenderer.material.mainTextureScale;
        // Tiling grows with length: length 5 and tilingMultiplier 3 give 15 repeats along y.
        mainTextureScale.y = length * tilingMultiplier;
        beltRenderer.material.mainTextureScale = mainTextureScale;
    }
    private void UpdateBeltRenderer()
    {
        // Scrolling pauses while no camera renders the belt and resumes from the same offset.
        if (!beltRenderer.isVisible)
        {
            return;
        }

        Vector2 mainTextureOffset = beltRenderer.material.mainTextureOffset;
        mainTextureOffset.y += speed * (int)direction * tilingScrollSpeedMultiplier * GameTime.deltaTime;
        beltRenderer.material.mainTextureOffset = mainTextureOffset;
    }
    

    public void SetDirectionForward() { direction = Direction.Forward; }
    public void SetDirectionBackward() { direction = Direction.Backward; }
    public void SetInverseDirection()
    {
        if (direction == Direction.Forward) { direction = Direction.Backward; }
        else if (direction == Direction.Backward) { direction = Direction.Forward; }
    }
    void OnLengthChanged()
    {
        // 컨베이어 트랜스폼 스케일 변경
        Vector3 scale = belt.localScale;
        scale.z = length;
        belt.localScale = scale;

        // 컨베이어 트리거 콜라이더 길이 변경
        // (기본 컨베이어 트리거 콜라이더는 본 컨베이어와 같기 때문에 컨베이어 길이가 본래 1이라고 가정)
        Vector3 colliderSize = beltTriggerCollider.size;
        // Dividing by length keeps the extension in world units once the collider is scaled by
        // length with the belt: length 5 and extension 0.2 give 5.2 / 5 = 1.04, or 1.08 when both
        // sides extend.
        colliderSize.z = (length + (extendedBeltTriggerLength * (triggerExtendBothSide ? 2 : 1))) / length;
        beltTriggerCollider.size = colliderSize;

        Vector3 colliderCenter = beltTriggerCollider.center;
        // One-sided, the centre moves forward by half the extra size, 0.02 for size 1.04, so the
        // whole extension lies past the forward end; two-sided stays centred with half at each
        // end.
        colliderCenter.z = triggerExtendBothSide ? 0 : (colliderSize.z - 1) / 2;
        beltTriggerCollider.center = colliderCenter;

        // 컨베이어 오브젝트 설정 위치 변경
        beltStart.position = transform.position;
        // beltEnd sits length units along forward from the belt's origin, matching the z scale set
        // above.
        beltEnd.position = transform.position + transform.forward * length;
    }
    public void SetSpeed(float s) { speed = s; }
    /// <summary>
    /// These change only the sign of speed; direction is untouched, so the resulting travel also
    /// depends on it.
    /// </summary>
    public void SetSpeedPositive() { speed = Mathf.Abs(speed); }
    public void SetSpeedNegative() { speed = Mathf.Abs(speed) * -1; }

    public void GraduallyChangeSpeed(float targetSpeed)
    {
        // Started by name, so the string form of StopCoroutine can stop it; each call starts
        // another run.
        StartCoroutine("SpeedLerp", targetSpeed);
    }
    IEnumerator SpeedLerp(float targetSpeed)
    {
        currentLerpTime = 0f;
        float initialSpeed = speed;

        while (true)
        {
            currentLerpTime += Time.deltaTime;

            // Mathf.Lerp clamps the fraction, so the last step lands exactly on targetSpeed; with
            // lerpTime 1, speed is halfway after 0.5 seconds. This ramp uses Time.deltaTime while
            // movement uses GameTime.deltaTime.
            speed = Mathf.Lerp(initialSpeed, targetSpeed, currentLerpTime / lerpTime);

            if (currentLerpTime >= lerpTime)
            {
                break;
            }

            yield return null;
        }
    }
}
