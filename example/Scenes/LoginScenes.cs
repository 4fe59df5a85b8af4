// The host's part of the engine: the login and registration screen prefabs of the "Application"
// scene, built in code with blank placeholder art.
using DranoLia.GUI;
using UnityEngine;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Two handlers on one prefab; the screen handler reaches the GUI handler through
        /// loginMain.
        /// </summary>
        static GameObject LoginScreen()
        {
            GameObject prefab = Prefab("LoginScreen");
            LoginScreenGUIHandler main = Add<LoginScreenGUIHandler>(prefab);
            LoginScreenHandler screen = Add<LoginScreenHandler>(prefab);
            screen.loginMain = main;
            // Both fields report to the same method, so the handler sees every field that ends
            // editing.
            screen.UserIdField = Field(prefab, "UserIdField", 0, screen, "OnDataFieldsEntered");
            screen.PasswordField = Field(prefab, "PasswordField", 0, screen, "OnDataFieldsEntered");
            // The buttons are only created here, with no listener wired to them.
            UiButton(prefab, "Submit_Button");
            UiButton(prefab, "Signup_Button");
            UiButton(prefab, "Back_Button");
            return prefab;
        }

        static GameObject RegistrationScreen()
        {
            GameObject prefab = Prefab("ResistrationScreen");
            RegistrationSCreenGUIHandler main = Add<RegistrationSCreenGUIHandler>(prefab);
            RegistrationScreenHandler screen = Add<RegistrationScreenHandler>(prefab);
            screen.mainGUI = main;
            screen.Nmae = Field(prefab, "Name", 0, screen, "OnDataFieldsEntered");
            screen.EmailIdField = Field(prefab, "EmailId", 0, screen, "OnDataFieldsEntered");
            // The mobile number field is the only one given 10; all the others get 0.
            screen.MobileNoField = Field(prefab, "MobileNo", 10, screen, "OnDataFieldsEntered");
            screen.CityField = Field(prefab, "City", 0, screen, "OnDataFieldsEntered");
            screen.UserIdField = Field(prefab, "UserId", 0, screen, "OnDataFieldsEntered");
            screen.PasswordField = Field(prefab, "Password", 0, screen, "OnDataFieldsEntered");
            screen.ReenterPasswordField = Field(prefab, "ReEnterPassword", 0, screen, "OnDataFieldsEntered");
            screen.errorText = Label(prefab, "RegistrationError");
            UiButton(prefab, "Submit_Button");
            UiButton(prefab, "Cancel_Button");
            return prefab;
        }
    }
}
