using UnityEngine;



/// <summary>
/// Easing functions type
/// </summary>
public enum EaseActionType
{
    /// <summary>
    /// EaseNone is the zero value and the default for unset fields.
    /// </summary>
    EaseNone, 
    EaseNormal,
    EaseCubic,
    EaseExponential,
    EaseElastic
}

/// <summary>
/// Ease type
/// </summary>

public enum EaseType
{ 
    /// <summary>
    /// EaseIn is the zero value and the default for unset fields.
    /// </summary>
    EaseIn, 
    EaseOut,
    EaseInOut
}
