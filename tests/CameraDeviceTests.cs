/*
 * Scripted play sessions check the camera device singleton. The AR scene starts it at 640x480,
 * flash and video modes answer while it runs, leaving the scene stops it, frame formats register a
 * single image object, and unsupported requests are refused before or after init. The device is
 * one static instance shared by every test, so tests that change it undo the change in finally
 * blocks to keep later tests from inheriting it.
 */
using UnityEngine;
using Xunit;

public class CameraDeviceTests
{
    /// <summary>
    /// Static and shared: any format or init state left here carries into the next test.
    /// </summary>
    static readonly CameraDevice device = CameraDevice.Instance;

    [Fact]
    public void TheARCameraRunsTheDeviceWhileItsSceneIsLoaded()
    {
        Play p = new Play().Run("wait 1", "load Unlock", "wait 0.1");
        Assert.True(p.Logged("[camera] started True, video mode 640x480 at 30 fps"));
        Assert.True(device.SetFlashTorchMode(true));
        Assert.True(p.Logged("Toggle flash ON WORKED"));
        CameraDevice.VideoModeData quality = device.GetVideoMode(CameraDevice.CameraDeviceMode.MODE_OPTIMIZE_QUALITY);
        Assert.Equal((1280, 720, 24f), (quality.width, quality.height, quality.frameRate));
        p.Run("tap icon-home.png", "wait 0.5");
        Assert.True(p.Logged("[camera] stopped"));
        // Once leaving the scene has stopped the device, both Stop and Start return false.
        Assert.False(device.Stop());
        Assert.False(device.Start());
    }

    [Fact]
    public void FrameFormatsAreEnabledOnceAndHoldFramesWhileTheCameraRuns()
    {
        Play p = new Play().Run("wait 1", "load Unlock", "wait 0.1");
        try
        {
            Assert.True(device.SetFrameFormat(Image.PIXEL_FORMAT.GRAYSCALE, true));
            Image image = device.GetAllImages()[Image.PIXEL_FORMAT.GRAYSCALE];
            // The image object exists as soon as the format is enabled, but GetCameraImage gives
            // null until a frame has run.
            Assert.Null(device.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE));
            Assert.True(device.SetFrameFormat(Image.PIXEL_FORMAT.GRAYSCALE, true));
            Assert.Same(image, device.GetAllImages()[Image.PIXEL_FORMAT.GRAYSCALE]);
            p.Run("wait 0.1");
            Assert.Same(image, device.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE));
            Assert.Null(device.GetCameraImage(Image.PIXEL_FORMAT.RGB888));

            // RGBA8888 is refused with a logged error, and it adds no entry to the image table.
            Assert.False(device.SetFrameFormat(Image.PIXEL_FORMAT.RGBA8888, true));
            Assert.True(p.Logged("[error] Failed to set frame format"));
            Assert.False(device.GetAllImages().ContainsKey(Image.PIXEL_FORMAT.RGBA8888));
        }
        finally
        {
            // Disabling here empties the table even if an assertion above failed.
            Assert.True(device.SetFrameFormat(Image.PIXEL_FORMAT.GRAYSCALE, false));
        }
        Assert.Empty(device.GetAllImages());
        Assert.Null(device.GetCameraImage(Image.PIXEL_FORMAT.GRAYSCALE));
    }

    [Fact]
    public void TheDeviceRefusesWhatItCannotDo()
    {
        // A fresh session that never loads the AR scene leaves the device uninitialized, so every
        // call below Init is refused.
        new Play();
        Assert.False(device.Start());
        Assert.False(device.Stop());
        Assert.False(device.SetFlashTorchMode(true));
        Assert.True(device.Init());
        try
        {
            Assert.False(device.Stop());
            Assert.False(device.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_MACRO));
            Assert.Contains(Engine.Log, l => l == "Requested Focus mode FOCUS_MODE_MACRO.  Not supported on this device.");
            Assert.True(device.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO));
        }
        finally
        {
            // Deinit in finally returns the shared device to its uninitialized state.
            Assert.True(device.Deinit());
        }
    }
}
