using UnityEngine;

/// <summary>
/// On each image target: shows the target's child renderers while it is tracked and records the
/// tracked target for the scene's scripts.
/// </summary>
public class TrackableEventHandler : MonoBehaviour, ITrackableEventHandler
{
    public static bool trackableFound;
    public static string trackableName;

    private TrackableBehaviour mTrackableBehaviour;

    void Start()
    {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED || newStatus == TrackableBehaviour.Status.TRACKED)
            OnTrackingFound();
        else
            OnTrackingLost();
    }

    private void OnTrackingFound()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            r.enabled = true;
        trackableFound = true;
        trackableName = mTrackableBehaviour.TrackableName;
        Debug.Log("Trackable " + trackableName + " found");
    }

    private void OnTrackingLost()
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>())
            r.enabled = false;
        trackableFound = false;
    }
}
