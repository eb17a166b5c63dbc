/*
 * Holds app-wide static state: device details, feature flags, the good and evil colours and a
 * screen position. It also provides a colour helper. DetectDeviceSettings fills the device strings
 * from Unity's platform and system info.
 */
using UnityEngine;

public delegate void EventDelegate ();

public enum StepType {
    Move, Rotate, Scale, Appear, Disappear
}

public enum EventType {
    AnyEvent, Volume, DangerZone, SpeedChange
}

public static class VariableHolder {
    public static string devicePlatform;
    public static string deviceType;
    public static string deviceModel;
    public static string deviceOS;

    public const bool debugVersion = false;
    public static bool allowAds = true;
    public static bool levelActive = true;
    public static bool moveCamera = true;
    public static bool playMusic = true;

    public static Color goodColor = new Color (0.427f, 0.69f, 0.275f, 1);
    public static Color evilColor = new Color (0.685f, 0.25f, 0.25f, 1);

    public static float levelScreenPos = 0;

    public static bool deviceDetected = false;

    /// <summary>
    /// Mixes a colour toward a grey of equal luma (weights 0.299, 0.587, 0.114). An alphaBlend of 1
    /// keeps the colour and 0 gives pure grey. It then shifts all channels equally so the brightest
    /// equals intensity, and forces alpha to 1. Example: red (1,0,0) with alphaBlend 0.5 and
    /// intensity 0.8 gives luma 0.299, blend (0.6495, 0.1495, 0.1495), a shift of +0.1505 and a
    /// result of (0.8, 0.3, 0.3).
    /// </summary>
    public static Color ConvertColor (Color colorInput, float alphaBlend, float intensity) {
        //Calculate good intensity
        float goodIn = colorInput.r * 0.299f + colorInput.g * 0.587f + colorInput.b * 0.114f;

        //Calculate white
        Color white = Color.white * goodIn;

        //Blend
        Color blendColor = alphaBlend * colorInput + (1 - alphaBlend) * white;

        //Calculate brightest
        float outValue = blendColor.r;
        if (outValue < blendColor.g) {
            outValue = blendColor.g;
        }
        if (outValue < blendColor.b) {
            outValue = blendColor.b;
        }

        //Set the intensity to the intensity specified
        float diff = intensity - outValue;

        //Apply intensity to colors
        blendColor.r += diff;
        blendColor.g += diff;
        blendColor.b += diff;
        blendColor.a = 1;

        return blendColor;
    }

    /// <summary>
    /// Marks detection as done and stores platform, device type, model and OS as strings.
    /// </summary>
    public static void DetectDeviceSettings () {
        deviceDetected = true;
        devicePlatform = Application.platform.ToString ();
        deviceType = SystemInfo.deviceType.ToString ();
        deviceModel = SystemInfo.deviceModel;
        deviceOS = SystemInfo.operatingSystem;
    }

}
