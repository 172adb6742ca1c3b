using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;


/// <summary>
/// CameraDevice class.
///
/// This class implements a singleton pattern.
/// It defines the interface to control the camera device and get
/// video related information from it.
///
/// For more information see the Vuforia native API.
/// </summary>
public class CameraDevice
{
    #region PUBLIC_MEMBER_VARIABLES
    /// <summary>
    /// Camera device mode.
    /// </summary>
    public enum CameraDeviceMode
    {
        /// <summary> default setting, optimized for detection and tracking</summary>
        MODE_DEFAULT = -1,
        /// <summary> optimized for speed </summary>
        MODE_OPTIMIZE_SPEED = -2,
        /// <summary> optimized for quality </summary>
        MODE_OPTIMIZE_QUALITY = -3
    };
    
    /// <summary>
    /// Camera focus mode
    /// </summary>
    public enum FocusMode
    {
        /// <summary> default mode, fixed at infinity (fastest)</summary>
        FOCUS_MODE_NORMAL = 0,            
        /// <summary> triggeres a single auto focus operation (fast) </summary>
        FOCUS_MODE_TRIGGERAUTO = 1,    
        /// <summary> continuous focusing (slow, use with care!) </summary>
        FOCUS_MODE_CONTINUOUSAUTO = 2,    
        /// <summary> some camera devices support fix infinity focus </summary>
        FOCUS_MODE_INFINITY = 3,            
        /// <summary> some camera devices support fix macro focus </summary>
        FOCUS_MODE_MACRO = 4
    };
    
    
    /// <summary>
    /// Video mode data
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VideoModeData
    {
        public int width;
        public int height;
        public float frameRate;
    }
    
    #endregion PUBLIC_MEMBER_VARIABLES
    
    
    #region PRIVATE_IMPORTS
    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceInitCamera();
    
    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceDeinitCamera();
    
    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceStartCamera();

    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceStopCamera();

    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceGetNumVideoModes();
    
    [DllImport ("QCARWrapper")]
    private static extern void cameraDeviceGetVideoMode(int idx, [In, Out] IntPtr videoMode);
    
    [DllImport ("QCARWrapper")]
    private static extern int cameraDeviceSelectVideoMode(int idx);
    
    #if !UNITY_EDITOR
	[DllImport ("QCARWrapper")]
	private static extern int cameraDeviceSetFlashTorchMode(int on);

	[DllImport ("QCARWrapper")]
	private static extern int cameraDeviceSetFocusMode(int focusMode);
	
    #else // UNITY_EDITOR
	private static int cameraDeviceSetFlashTorchMode(int on)
	{
		Debug.Log("cameraDeviceSetFlashTorchMode(" + on + ")");
		return 1;
	}
	
	private static int cameraDeviceSetFocusMode(int focusMode)
	{
		Debug.Log("cameraDeviceSetFocusMode(" + focusMode + ")");
		return 1;
	}
    #endif // UNITY_EDITOR
    
    [DllImport ("QCARWrapper")]
    private static extern int qcarSetFrameFormat(int format, int enabled);

    #endregion // PRIVATE_IMPORTS

    
    #region PRIVATE_SINGLETON
    // Singleton
    private CameraDevice()
    {
        mCameraImages = new Dictionary<Image.PIXEL_FORMAT, Image>();
    }
    
    private static CameraDevice mInstance = null;
    #endregion // PRIVATE_SINGLETON
    

    #region PUBLIC_PROPERTIES
    public static CameraDevice Instance
    {
        get 
        {
            if(mInstance == null) 
            {
                lock (typeof(CameraDevice)) 
                {
                    if (mInstance == null) 
                    {
                        mInstance = new CameraDevice();
                    }
                }
            }
            return mInstance;
        }
    }
    #endregion // PUBLIC_PROPERTIES
    

    #region PUBLIC_MEMBER_FUNCTIONS
    
    
    /// <summary>
    /// Initialize the active camera device.
    /// </summary>
	public bool Init()
    {
        if (cameraDeviceInitCamera() == 0)
            return false;

        return true;
    }

 
 	/// <summary>
    /// Deinitialize the active camera device
	/// </summary>
	public bool Deinit()
    {
        if (cameraDeviceDeinitCamera() == 0)
            return false;
            
        return true;
	}
    

    /// <summary>
    /// Start capturing images from the active camera device
	/// </summary>
    public bool Start()
    {
        if (cameraDeviceStartCamera() == 0)
            return false;
            
        return true;
    }   
 
 
 	/// <summary>
    /// Stop capturing images from the active camera device
	/// </summary>
    public bool Stop()
    {
        if (cameraDeviceStopCamera() == 0)
            return false;
            
        return true;
    }    
    

    /// <summary>
    /// Retrieve information about the specified camera device mode
    /// </summary>
    public VideoModeData GetVideoMode(CameraDeviceMode mode)
    {
        IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof (VideoModeData)));            
        cameraDeviceGetVideoMode((int)mode, data);
        VideoModeData videoMode = (VideoModeData)Marshal.PtrToStructure(data, typeof (VideoModeData));
        Marshal.FreeHGlobal(data);
        
        return videoMode;
    }
    

	/// <summary>
    /// Select shooting video mode of the active camera device
	/// - optimize for speed was a design decision to eliminate the need to 
	/// switch camera device modes at runtime
	/// </summary>
    public bool SelectVideoMode(CameraDeviceMode mode)
    {
        if (cameraDeviceSelectVideoMode((int)mode) == 0)
            return false;
            
        return true;
    }
    

    /// <summary>
    /// Set/unset the torch mode of the camera device
    /// </summary>
    public bool SetFlashTorchMode(bool on)
    {
        bool success = (cameraDeviceSetFlashTorchMode(on ? 1 : 0) != 0);
	    Debug.Log("Toggle flash " + (on ? "ON" : "OFF") + " " + (success?"WORKED":"FAILED"));
        return success;
    }
    

    /// <summary>
    /// Set focus mode
    /// </summary>
    public bool SetFocusMode(FocusMode mode)
    {
        bool success = (cameraDeviceSetFocusMode((int)mode) != 0);
        Debug.Log("Requested Focus mode " + mode + ((success)?" successfully.":".  Not supported on this device."));
        return success;
    }
    
	
	/// <summary>
    /// Set whether the specified format should be enabled for internal conversion
	/// Different tracker implementations may require different camera formats.
	/// </summary>
	/// <returns>true, on sucessfully enabling/disabling the camera image format</returns>
    public bool SetFrameFormat(Image.PIXEL_FORMAT format, bool enabled)
    {
        if (enabled)
        {
            if (!mCameraImages.ContainsKey(format))
            {
                if (qcarSetFrameFormat((int)format, 1) == 0)
                {
                    Debug.LogError("Failed to set frame format");
                    return false;
                }
                
                Image image = new Image();
                
                image.PixelFormat = format;
                
                mCameraImages.Add(format, image);
                return true;
            }
        }
        else if (!enabled && mCameraImages.ContainsKey(format))
        {
            if (qcarSetFrameFormat((int)format, 0) == 0)
            {
                Debug.LogError("Failed to set frame format");
                return false;
            }
            return mCameraImages.Remove(format);
        }
        
        return true;
    }
    
    
    /// <summary>
    /// Returns the QCAR camera image instance
    /// </summary>
	public Image GetCameraImage(Image.PIXEL_FORMAT format)
    {        
        if (mCameraImages.ContainsKey(format))
        {   
            Image image = mCameraImages[format];
            
            if (image.IsValid())
            {
                return image;
            }
        }
        return null;
    }
	

    /// <summary>
    /// Return all camera images in the form of a dictionary, ordered by PIXEL_FORMAT
    /// </summary>
    public Dictionary<Image.PIXEL_FORMAT, Image> GetAllImages()
    {
        return mCameraImages;
    }
    
    #endregion // PUBLIC_MEMBER_FUNCTIONS



    #region PRIVATE_MEMBER_VARIABLES
    
    private Dictionary<Image.PIXEL_FORMAT, Image> mCameraImages;
    
    #endregion // PRIVATE_MEMBER_VARIABLES
}
