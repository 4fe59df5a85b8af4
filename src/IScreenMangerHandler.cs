using System;
using AlnoTroUI;

/// <summary>
/// Advance Script for maintain/handler the running subscreen present at all type
/// example :- In the app (index 0) Main GuiScreen
/// contents many diffrent screen as GuiScriptableObject & managing
/// should be easy to develope it
/// </summary>
public interface IScreenMangerHandler
{
    /// <summary>
    /// return the currnet GuiScreen Object 
    /// </summary>
    /// <returns></returns>
    GUIScreen CurrentRunningScreen();


    /// <summary>
    /// Takes the screen by its name string, so names must match the screens the implementation
    /// knows.
    /// </summary>
    void LoadScreen(string screenName);

    void CloseScreenManger();

}
