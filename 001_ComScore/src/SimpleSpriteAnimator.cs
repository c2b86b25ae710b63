/*
 * Cycles a SpriteRenderer through the frames array at frameRate, showing the first frame in Start
 * and advancing by elapsed time in Update, either wrapping around or stopping on the last frame.
 */
using System.Linq;
using UnityEngine;

public class SimpleSpriteAnimator : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public float frameRate = 30f;
    public bool loop = true;

    public Sprite[] frames;
    private int currentFrameIndex;

    private float timer;
    private float secondsPerFrame;

    private void Start()
    {
        currentFrameIndex = 0;
        spriteRenderer.sprite = frames[currentFrameIndex];
    }

    private void Update()
    {

        // A finished non-looping animation stops accumulating time.
        if (!loop && currentFrameIndex >= frames.Length - 1)
        {
            return;
        }

        timer += Time.deltaTime;
        // Recomputed every frame so frameRate changes apply at once; 30 gives about 0.033 seconds
        // per frame.
        secondsPerFrame = 1f / frameRate;

        // A long frame advances several sprites, e.g. timer 0.08 at 30 fps steps twice and keeps
        // about 0.013.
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
            spriteRenderer.sprite = frames[currentFrameIndex];
        }
    }


    [ContextMenu("Sort Frames")]
    public void SortFrames()
    {
        // Sorts names as strings, so "frame10" lands before "frame2".
        frames = frames.OrderBy(i => i.name).ToArray();
    }
}
