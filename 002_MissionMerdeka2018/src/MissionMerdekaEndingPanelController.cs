/*
 * Plays an ending video inside a UI view. The video player is prepared in Start, and playback
 * begins when the view activates. A coroutine then waits for the video texture to exist and shows
 * it in a RawImage sized to the video's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MissionMerdekaEndingPanelController : UIViewController {

    public VideoPlayer videoPlayer;
    public RawImage videoImage;
    public AspectRatioFitter videoImageAspectRatioFitter;

    private void Start()
    {
        videoPlayer.Prepare();
    }

    protected override void ActivateView()
    {
        base.ActivateView();

        videoPlayer.Play();
        StartCoroutine(SetUpVideoImage());
    }

    private System.Collections.IEnumerator SetUpVideoImage()
    {
        // Wait until video texture is ready.
        while (videoPlayer.texture == null) {
            yield return null;
        }

        videoImage.texture = videoPlayer.texture;

        // Calculate and set aspect ratio of the video player.
        float aspectRatio = (float)videoImage.texture.width / videoImage.texture.height;
        videoImageAspectRatioFitter.aspectRatio = aspectRatio;
    }

}
