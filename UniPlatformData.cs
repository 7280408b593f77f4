using System;
using System.Collections.Generic;
using UnityEngine;

public enum eScreenResolution
{

    /// <summary>
    /// Negative and zero values mark sizes outside this table or not yet found.
    /// </summary>
    screen_NonCommon = -1, screen_Unknown = 0,

    // iOS iDevice common Resolution table
    screen_320x480 = 1, screen_640x960 = 2, screen_640x1136 = 3, screen_768x1024 = 4, screen_1536x2048 = 5, screen_750x1334 = 6, screen_1242x2208 = 7,

    // Android mobile devices res
    screen_240x320 = 10, screen_480x800 = 11, screen_540x960 = 12,

    // AspectRatio is 4x3
    screen_640x480 = 20, screen_800x600 = 21, screen_1024x768 = 22,

    // AspectRatio is 16*9 - Device Screen Resolutions needed for Native Res Support, Fake Screen Mode will also increase desktop res support (i.e ~%90 to ~%95). Calculation is Native Screen/Fake Screen scale it(in GL Viewport), Use per displayMode aggresive scale ratio works(i.e. Higher Aggresive higher Scale)
    screen_1280x720 = 24, screen_1366x768 = 26, screen_1920x1080 = 29, screen_2560x1440 = 31,

    // AspectRatio is 16*10 - Device Screen Resolutions needed for Native Res Support, Fake Screen Mode will also increase desktop res support (i.e ~%90 to ~%95). Calculation is Native Screen/Fake Screen scale it(in GL Viewport), Use per displayMode aggresive scale ratio works(i.e. Higher Aggresive higher Scale)
    screen_1280x800 = 23, screen_1440x900 = 27, screen_1680x1050 = 28, screen_1920x1200 = 30, screen_2560x1600 = 32, screen_2880x1800 = 33, screen_1280x1024 = 25
}

public enum eAspectRatio
{
    /// <summary>
    /// Each ratio is paired with its portrait form on the next value, for example 16x9 is 9 and
    /// 9x16 is 10.
    /// </summary>
    aspect_Unknown = 0, aspect_3x2 = 1, aspect_2x3 = 2,
    aspect_4x3 = 3, aspect_3x4 = 4, aspect_5x4 = 5, aspect_4x5 = 6,
    aspect_5x3 = 7, aspect_3x5 = 8,
    aspect_16x9 = 9, aspect_9x16 = 10,
    aspect_16x10 = 11, aspect_10x16 = 12
}

public enum eGroupIcon
{
    ShowIcons = 0, HideIcons = 1
}

public enum eGroupType
{
    Restrict = 0, Action = 1
}

public enum ePlatformTransformActions
{
    Set = 1, Add = 2, Sub = 3
}

public enum eUPDelayType
{
    Immediately = 0, Custom = 1
}

public enum eUPGameObjectAction
{
    DisableObject = 0, EnableObject = 1, DestroyObject = 2, SendMessage = 3, SendMessageUpwards = 4
}

public enum eUPGameObjectType
{
    GameObject = 0, Component = 1
}

public enum eUPMathOps
{
    Set = 0, Add = 1, Multiply = 2
}

public enum eUPOperatorFirst
{
    Equal = 1, NotEqual = 2
}

public enum eUPOperatorLast
{
    AND = 1, OR = 2
}

public enum eUPProperty
{
    Platform = 1, iOSDevice = 2, iOSVersion = 3, iOSOrientation = 4, iOSScreenType = 5, ScreenResolution = 6, AspectRatio = 7
}

public enum eUPSceneLoadOptions
{
    Normal = 0, Async = 1, Additive = 2, AdditiveAsync = 3
}

public enum eUPTransformAType
{
    Position = 1, Rotation = 2, Scale = 3
}

public enum eUPVarType
{
    UP_String = 1, UP_Int = 2, UP_Float = 3, UP_Bool = 4
}

/// <summary>
/// Values are spaced by family with gaps left for new entries; stored numbers must keep their
/// values.
/// </summary>
public enum eUniEdition
{
    All = 0,
    Paid = 5, Free = 6, Tablet = 7, TabletFree = 8, Phone = 9, PhoneFree = 10,
    AmazonAppStore = 15,
    Demo = 20, Trial = 21, Store = 22, Steam = 23,
    Facebook = 30, Kongregate = 31, ChromeWebStore = 32, MiniClip = 33, Wooglie = 34,
    CustomPhone = 50, CustomTablet = 51, CustomStandAlone = 52, CustomStore = 53, CustomWeb = 54,
    Custom1 = 95, Custom2 = 96, Custom3 = 97, Custom4 = 98, Custom5 = 99
}

public enum eUniPlatform
{
    Unknown = 0, iOS = 1, MacOSX = 2, Windows8Phone = 3, Windows = 4, WindowsMetro = 5, Android = 6, Linux = 7, Blackberry10 = 8, WebPlayer = 9, NaCL = 10, FlashPlayer = 11, XBOX = 12, PS3 = 13, Wii = 14, Custom = 98, Editor = 99
}

public enum eiOSDevice
{
    /// <summary>
    /// NonIOSDevice is -1 so it stays apart from Unknown at 0.
    /// </summary>
    NonIOSDevice = -1, Unknown = 0,
    iPhone_Org = 1, iPhone3G = 2, iPhone3GS = 3, iPhone4 = 4, iPhone4S = 5, iPhone5 = 6, iPhone5S = 7, iPhone5C = 8, iPhone6 = 9, iPhone6Plus = 10,
    iPodTouch1G = 20, iPodTouch2G = 21, iPodTouch3G = 22, iPodTouch4G = 23, iPodTouch5G = 24,
    iPad = 30, iPad2G = 31, iPad3G = 32, iPad4G = 33,
    iPadMini1G = 40, iPadAir = 41, iPadMini2G = 42
}

public enum eiOSOrientations
{
    /// <summary>
    /// Value 4 is not used.
    /// </summary>
    Unknown = 0, Portrait = 1, UpsideDown = 2, Landscape = 3, LandscapeRight = 5, AutoRotation = 6
}

public enum eiOSScreenType
{
    NonRetina = 1, Retina = 2
}

public enum eiOSVersion
{
    NonIOS = -1, Unknown = 0, iOS3 = 1, iOS4 = 2, iOS5 = 3, iOS6 = 4, iOS7 = 5, iOS8 = 6
}

/// <summary>
/// Holds one named variable with one value per platform and edition.
/// </summary>
[Serializable]
public class UPVariableItem
{
    public string VariableName;
    public List<UPVariableBase> VarItems = new List<UPVariableBase>();
}

[Serializable]
public class UPVariableBase
{
    public eUniPlatform Platform;
    public eUniEdition Edition;
    public string Value;
}
