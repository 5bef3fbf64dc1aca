// Stand-in for 2D Toolkit's tk2dCamera and tk2dPixelPerfectHelper. The camera keeps its native
// resolution (640x960 unless set) and the extents of the screen it shows: both are plain Rects in
// pixel units, the screen's equal to the native one until a host sets it. Renders nothing.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
    static List<tk2dCamera> allCameras = new List<tk2dCamera>();

    public int nativeResolutionWidth = 640;
    public int nativeResolutionHeight = 960;
    public float orthographicPixelsPerMeter = 1;

    bool screenExtentsSet;
    Rect screenExtents;

    public Rect NativeScreenExtents { get { return new Rect(0, 0, nativeResolutionWidth, nativeResolutionHeight); } }
    public Rect ScreenExtents
    {
        get { return screenExtentsSet ? screenExtents : NativeScreenExtents; }
        set { screenExtents = value; screenExtentsSet = true; }
    }

    // World units per pixel (orthographic, pixels-per-meter mode).
    public float GetSizeAtDistance(float distance) { return 1.0f / orthographicPixelsPerMeter; }

    // The first enabled tk2dCamera whose camera draws the layer.
    public static tk2dCamera CameraForLayer(int layer)
    {
        foreach (tk2dCamera cam in allCameras)
            if ((cam.GetComponent<Camera>().cullingMask & (1 << layer)) != 0) return cam;
        return null;
    }

    void OnEnable() { if (!allCameras.Contains(this)) allCameras.Add(this); }
    void OnDisable() { allCameras.Remove(this); }
}

public static class tk2dPixelPerfectHelper
{
    public static float CalculateScaleForPerspectiveCamera(float fov, float zdist)
    {
        return Mathf.Abs(Mathf.Tan(Mathf.Deg2Rad * fov * 0.5f) * zdist * 2.0f / Screen.height);
    }
}
