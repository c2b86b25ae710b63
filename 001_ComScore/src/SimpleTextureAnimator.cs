/*
 * Animates a MeshRenderer by swapping its material's main texture through the frames array at
 * frameRate, with an optional random start frame, looping, and pausing while the renderer is
 * off-screen.
 */
using System.Linq;
using UnityEngine;

public class SimpleTextureAnimator : MonoBehaviour
{
    public MeshRenderer targetRenderer;

    public float frameRate = 30f;
    public bool loop = true;
    public bool updateWhenInvisible = true;

    public bool randomStartFrame;

    public Texture[] frames;
    private int currentFrameIndex;

    private float timer;
    private float secondsPerFrame;

    private void Start()
    {
        if (randomStartFrame)
        {
            // The integer Random.Range excludes its upper bound, so the start index is 0 to Length
            // - 1.
            currentFrameIndex = Random.Range(0, frames.Length);
        }
        else
        {
            currentFrameIndex = 0;
        }  
        // Reading material gives this renderer its own material instance, so other renderers
        // sharing the material keep their texture.
        targetRenderer.material.mainTexture = frames[currentFrameIndex];
    }


    private void Update()
    {
        // Time isn't accumulated while hidden, so the animation resumes where it stopped instead
        // of jumping ahead.
        if (!updateWhenInvisible && !targetRenderer.isVisible)
        {
            return;
        }

        if (!loop && currentFrameIndex >= frames.Length - 1)
        {
            return;
        }
        

        timer += Time.deltaTime;
        // Recomputed each frame so frameRate edits apply immediately; 30 gives about 0.033
        // seconds.
        secondsPerFrame = 1f / frameRate;

        // One long frame can advance several textures; without loop, the index clamps to the last
        // frame and later Updates return early.
        while (timer > secondsPerFrame)
        {
            timer -= secondsPerFrame;
            currentFrameIndex++;
            if (currentFrameIndex >= frames.Length)
            {
                if (loop)
                {
                    currentFrameIndex = 0;
                }
                else
                {
                    currentFrameIndex = frames.Length - 1;
                }
                
            }

            targetRenderer.material.mainTexture = frames[currentFrameIndex];

        }
    }


    [ContextMenu("Sort Frames")]
    public void SortFrames()
    {
        // String ordering puts "frame10" before "frame2".
        frames = frames.OrderBy(i => i.name).ToArray();
    }
}
