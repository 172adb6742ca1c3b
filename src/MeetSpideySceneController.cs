using UnityEngine;
using System.Collections;

/// <summary>
/// The controller of a streamed photo experience, on its "SceneParent". It hands itself to the
/// PhotoUI and plays the experience each time its image target is found.
/// </summary>
public class MeetSpideySceneController : MonoBehaviour
{
    public TrackableBehaviour trackable;
    public Animation experience;

    private bool refreshing;
    private bool wasTracked;

    void Start()
    {
        PhotoUI photoUI = FindObjectOfType(typeof(PhotoUI)) as PhotoUI;
        if (photoUI)
            photoUI.sceneController = this;
    }

    void Update()
    {
        bool tracked = IsTracked();
        if (tracked && !wasTracked)
            StartCoroutine(RefreshScene());
        wasTracked = tracked;
    }

    private bool IsTracked()
    {
        return TrackableEventHandler.trackableFound && TrackableEventHandler.trackableName == trackable.TrackableName;
    }

    public bool CanTakePhotos()
    {
        return IsTracked() && !refreshing;
    }

    public bool CanRefreshScene()
    {
        return IsTracked() && !refreshing;
    }

    public bool ShouldShowCallToAction()
    {
        return !IsTracked();
    }

    /// <summary>
    /// Replays the experience's animation from the start and ends when it ends.
    /// </summary>
    public IEnumerator RefreshScene()
    {
        refreshing = true;
        experience.Stop();
        experience.Play();
        while (experience.isPlaying)
            yield return null;
        refreshing = false;
    }
}
