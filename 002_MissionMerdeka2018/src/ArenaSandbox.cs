/*
 * Holds scene-editing references and destroys its own GameObject as soon as it wakes in play mode.
 */
using UnityEngine;

public class ArenaSandbox : Singleton<ArenaSandbox>
{
    public Transform enemyContainer;
    public Transform platformContainer;

    public ArenaPlatform platform;
    public ArenaPlatformType platformType;

    private void Awake()
    {
        if(Application.isPlaying)
        {
            Destroy(this.gameObject);
        }
    }
}
