// Stand-in for the AR SDK's camera behaviour that sits in the AR scenes: it starts the camera device
// through the game's CameraDevice when the scene starts, fills the enabled camera images with a
// blank frame each frame, and stops the device when the scene goes.
using UnityEngine;

public class ARCamera : MonoBehaviour
{
    CameraDevice.VideoModeData mode;
    bool running;

    void Start()
    {
        CameraDevice device = CameraDevice.Instance;
        if (!device.Init()) { Debug.LogError("Failed to initialize the camera"); return; }
        device.SelectVideoMode(CameraDevice.CameraDeviceMode.MODE_DEFAULT);
        running = device.Start();
        mode = device.GetVideoMode(CameraDevice.CameraDeviceMode.MODE_DEFAULT);
        Debug.Log("[camera] started " + running + ", video mode " + mode.width + "x" + mode.height + " at " + mode.frameRate + " fps");
    }

    void Update()
    {
        if (!running) return;
        foreach (Image image in CameraDevice.Instance.GetAllImages().Values)
        {
            image.Width = mode.width;
            image.Height = mode.height;
            image.Pixels = new byte[0];
        }
    }

    void OnDestroy()
    {
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        running = false;
        Debug.Log("[camera] stopped");
    }
}
