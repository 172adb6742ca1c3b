using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Captures the screen for the photo booth and shows the capture in a centred preview.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public Rect previewRect;
    public Texture2D Screenshot;
    public string ScreenshotPath;

    private bool showPreview;

    void Awake()
    {
        previewRect = new Rect(Screen.width * 0.2f, Screen.height * 0.2f, Screen.width * 0.6f, Screen.height * 0.6f);
    }

    /// <summary>
    /// Reads the finished frame, writes it as a PNG under persistentDataPath and opens the preview.
    /// </summary>
    public IEnumerator TakePhoto()
    {
        yield return new WaitForEndOfFrame();
        Screenshot = new Texture2D(Screen.width, Screen.height);
        Screenshot.name = "Screenshot";
        Screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        Screenshot.Apply();
        Directory.CreateDirectory(Application.persistentDataPath);
        ScreenshotPath = Path.Combine(Application.persistentDataPath, "Screenshot.png");
        File.WriteAllBytes(ScreenshotPath, Screenshot.EncodeToPNG());
        showPreview = true;
    }

    public void ClosePreview()
    {
        showPreview = false;
    }

    void OnGUI()
    {
        if (showPreview && Screenshot != null)
            GUI.DrawTexture(previewRect, Screenshot);
    }
}
