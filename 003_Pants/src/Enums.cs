/*
 * Shared enumerations for anchoring, axes, banner and video ads, control and gesture states,
 * layout points, sound and toggle buttons. Most count up from 0, but a few give two names the same
 * value.
 */
using UnityEngine;
using System;

public enum PropAnchorPoint
{
    TopLeft,
    TopMiddle,
    TopRight,
    MiddleLeft,
    MiddleMiddle,
    MiddleRight, 
    BottomLeft,
    BottomMiddle,
    BottomRight
}

/// <summary>
/// Values are powers of two so axes combine as flags, e.g. x | y is 3.
/// </summary>
[Flags]
public enum PropAxis
{
    x = 1,
    y = 2,
    z = 4
}

public enum PropBannerAdPosition
{
    BottomCenter,
    BottomLeft,
    BottomRight,
    Centered,
    TopCenter,
    TopLeft,
    TopRight,
}

public enum PropBannerAdSize
{
    Size160x600,
    Size300x250,
    Size320x50,
    Size728x90,
}

public enum PropBannerAdSystemState
{
    Active,
    Inactive,
}

public enum PropBannerAdVendor
{
    MoPub,       
    InHouse,
}

public enum PropControlState
{
    /// <summary>
    /// Normal and Enabled both equal 0 and compare equal; Count is 4, the number of states from
    /// Normal through Disabled.
    /// </summary>
    Unknown = -1,
    Normal = 0,
    Enabled = 0,
    Over = 1,
    Active = 2,
    Disabled = 3,
    Count = 4,
}

public enum PropControlTriggerType
{
    Press,
    Release,
    ReleaseOutside,
    ReleaseAsButton,
    DragEnter,
    DragOver,
    DragExit,
    Hold,
}

public enum PropGestureState
{
    None,
    Press,
    Release,
    ReleaseOutside,
    ReleaseAsButton,
    DragEnter,
    DragOver,
    DragOutside,
    DragExit,
    Hold,
}

//this is consistent with iOS recognizer states
public enum PropGestureRecognizerState : byte
{
    Possible,
    Began,
    Changed,
    Ended,
    Cancelled,
    Failed,
    /// <summary>
    /// Recognized reuses 3, so it is the same value as Ended.
    /// </summary>
    Recognized = 3,
}

public enum PropLayoutPoint
{
    Min,
    Center,
    Max,
}

public enum PropVideoAdSystemState
{
    Active,
    Inactive,
}

public enum PropVideoAdVendor
{
    Vungle,
}

public enum SoundState
{
    Mute,
    FxOnly,
    All,
    Count,
}

public enum ToggleButtonState
{
    InActive,
    Active,
    Disabled,
}
