// Stand-in for the AR camera SDK's image targets (TrackableBehaviour, ITrackableEventHandler) and
// camera images (Image). Target status is set by the Player's `marker` and `lost`.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }
    public string TrackableName;
    public Status CurrentStatus = Status.UNKNOWN;
    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        handlers.Add(handler);
        handler.OnTrackableStateChanged(CurrentStatus, CurrentStatus);
    }

    /// <summary>The camera finds or loses this target; handlers hear of a change only.</summary>
    public void SetStatus(Status status)
    {
        Status previous = CurrentStatus;
        if (previous == status) return;
        CurrentStatus = status;
        Debug.Log("Trackable " + TrackableName + " " + status);
        foreach (ITrackableEventHandler h in handlers.ToArray()) h.OnTrackableStateChanged(previous, status);
    }
}

public class Image
{
    public enum PIXEL_FORMAT { UNKNOWN_FORMAT = 0, RGB565 = 1, RGB888 = 2, GRAYSCALE = 4, YUV = 8, RGBA8888 = 16 }
    public PIXEL_FORMAT PixelFormat { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public byte[] Pixels { get; set; }
    /// <summary>True once a camera frame has been put in it.</summary>
    public bool IsValid() => Width > 0 && Height > 0 && Pixels != null;
}
