// The host's part of the engine: the "Tools" scene, which holds the developer components that the app
// scene doesn't, built in code with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;
using Vuforia;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Only for the developer components; the Application scene does not include them.
        /// </summary>
        static void Tools()
        {
            Add<Camera>(Obj("Main Camera"));
            // A null parent puts the object at the scene root.
            Add<DebugLogHnadler>(GText(null, "DebugLog", 0.05f, 0.9f).gameObject);

            VALLETRA_Debug debug = Add<VALLETRA_Debug>(Obj("VALLETRA_Debug"));
            debug.logText = Label(debug.gameObject, "DebugText");

            TextPlaceSetting place = Add<TextPlaceSetting>(GText(null, "TextPlace", 0.5f, 0.5f).gameObject);
            place.dataTest = "Scan the murals along the walk to see more of the city";
            // With 16 as maxChar, the sample sentence is longer than one limit's worth of
            // characters.
            place.maxChar = 16;
            place.discartStrings = new List<string> { "#" };

            TestTextureSaveFromCam camera = Add<TestTextureSaveFromCam>(Obj("TestTextureSaveFromCam"));
            camera.Target = Obj("CameraPlane");
            Add<Renderer>(camera.Target);
            camera.TargetPlaneForPhoto = Obj("PhotoPlane");
            Add<Renderer>(camera.TargetPlaneForPhoto);
            camera._text = Label(camera.gameObject, "CameraList");

            Add<VIdeoPlayerTemp>(Obj("VIdeoPlayerTemp"));
            Item<MouseClickCallBack>(null, "ClickableItem", 0.5f, 0.3f, 0.2f, 0.1f, "Click me");

            GameObject reco = Obj("CloudReco");
            Add<CloudRecoBehaviour>(reco);
            // On the same object as the cloud recognition behaviour.
            Add<SetKeys>(reco);
        }
    }
}
