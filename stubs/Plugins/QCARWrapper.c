/* Stand-in for the AR SDK's native camera-device library: no camera here, so the device is the
 * state this file keeps (initialised, started, the selected video mode, torch, focus mode and the
 * enabled frame formats), answered from that state. 1 is success, 0 failure. */

typedef struct { int width; int height; float frameRate; } VideoModeData;

static int initialised, started, torch, focusMode, formats;
static int selectedMode = -1;

/* Modes: -1 default, -2 optimised for speed, -3 optimised for quality. */
static const VideoModeData modes[3] = { { 640, 480, 30.0f }, { 320, 240, 30.0f }, { 1280, 720, 24.0f } };

/* This device focuses at normal, triggered auto, continuous auto and infinity; it has no macro. */
static int focusSupported(int mode) { return mode >= 0 && mode <= 3; }
/* It converts to RGB565, RGB888, GRAYSCALE and YUV; not to RGBA8888 or an unknown format. */
static int formatSupported(int format) { return format == 1 || format == 2 || format == 4 || format == 8; }

int cameraDeviceInitCamera(void) { if (initialised) return 0; initialised = 1; return 1; }
int cameraDeviceDeinitCamera(void) { if (!initialised) return 0; initialised = started = torch = 0; return 1; }
int cameraDeviceStartCamera(void) { if (!initialised || started) return 0; started = 1; return 1; }
int cameraDeviceStopCamera(void) { if (!started) return 0; started = torch = 0; return 1; }
int cameraDeviceGetNumVideoModes(void) { return 3; }

void cameraDeviceGetVideoMode(int idx, VideoModeData *videoMode)
{
    int i = idx < 0 ? -idx - 1 : idx;
    if (i > 2) i = 0;
    *videoMode = modes[i];
}

int cameraDeviceSelectVideoMode(int idx)
{
    if (!initialised || idx < -3 || idx > 2) return 0;
    selectedMode = idx;
    return 1;
}

int cameraDeviceSetFlashTorchMode(int on) { if (!started) return 0; torch = on != 0; return 1; }

int cameraDeviceSetFocusMode(int focusMode_)
{
    if (!initialised || !focusSupported(focusMode_)) return 0;
    focusMode = focusMode_;
    return 1;
}

int qcarSetFrameFormat(int format, int enabled)
{
    if (!formatSupported(format)) return 0;
    if (enabled) formats |= format; else formats &= ~format;
    return 1;
}
