using System;

/// <summary>
/// A new field of this type starts as ActionNotRunning, the enum's zero value.
/// </summary>
public enum ActionState
{
    /**
     * Action hasn't started.
     */
    ActionNotRunning,

    /**
     * Action is running.
     */

    ActionRun,

    /**
     *  Action is paused. 
     */

    ActionPause,

    /**
     * Action Complted.
     */

    ActionComplete,
}

//-------ScreenName for Changing While we change the Applicationstate && It effects like Changin GUIScreen AlSo ASlloca to References...
public enum ApplicationStates
{

    /// <summary>
    /// None is the zero value, so any unset ApplicationStates field holds it.
    /// </summary>
    None,
    HomeScreen,
    SelectedEventScreen,
    LoginSCreen,
    RegistrationSCreen,
    AppScaningMode,
    AppMediaMode

}
