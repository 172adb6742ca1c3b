using UnityEngine;
using System.Collections;

/// <summary>
/// Shares the photo booth's capture: the gallery, e-mail and the social network.
/// </summary>
public class PhotoBooth : MonoBehaviour
{
    private bool screenCaptureSaved;

    public void ScreenCaptureWasJustSaved(bool saved)
    {
        screenCaptureSaved = saved;
    }

    public IEnumerator SavePhoto(string path)
    {
        if (!screenCaptureSaved)
        {
            EtceteraAndroid.saveImageToGallery(path, "Web-slinger");
            screenCaptureSaved = true;
        }
        yield return null;
    }

    public IEnumerator Email(string path)
    {
        EtceteraAndroid.showEmailComposer(string.Empty, "Web-slinger photo", string.Empty, false, path);
        yield return null;
    }

    public IEnumerator FacebookShare(string path, Texture2D screenshot)
    {
        FacebookAndroid.postImage(screenshot.EncodeToPNG(), "Web-slinger photo");
        yield return null;
    }
}
