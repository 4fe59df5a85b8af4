// The host: what the engine and the device do around the app's scripts. It sets the device up, loads
// the first scene, turns typed commands into the input the device would get, runs frames until the
// app is idle and prints what is on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vuforia;

namespace Example
{
    /// <summary>
    /// Drives the app from typed commands. Every call is followed by Settle, so the screen is read
    /// once the app is idle.
    /// </summary>
    public static class Session
    {
        public static void Start(string serverUrl, string scene = "Loading", float latitude = 12.9716f, float longitude = 77.5946f,
            bool offline = false, string dataPath = null)
        {
            // Invariant culture, so floats parse and print the same way (0.5, never 0,5) on any
            // machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Reset first, so the device values set below are not overwritten.
            Player.Reset();
            Player.Latitude = latitude;
            Player.Longitude = longitude;
            Player.Reachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            Player.DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "arapp-data");
            Directory.CreateDirectory(Player.DataPath);
            Player.CameraDevices = new[] { "Back Camera", "Front Camera" };
            // Set before the first scene loads, so the scripts' Start methods already see the
            // server.
            ApplicationManager.ServerIP = serverUrl;
            Scenes.Register();
            Player.LoadScene(scene);
            Player.Settle();
        }

        // Runs one typed command, then frames until no request is pending plus half a second, and
        // returns the screen.
        public static string Execute(string line)
        {
            // At most three parts, and the third keeps its spaces. For example, "type City New
            // York" gives "type", "City" and "New York".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Screen();
            // Joins the rest back together, so a button name that contains a space can still be
            // clicked.
            if (words[0] == "click" && words.Length == 3) words = new[] { "click", words[1] + " " + words[2] };
            string problem = Do(words[0], words.Length > 1 ? words[1] : null, words.Length > 2 ? words[2] : null);
            // A failed command returns its message without running any frames.
            if (problem != null) return problem + "\n";
            Player.Settle();
            return Screen();
        }

        static string Do(string command, string name, string rest)
        {
            switch (command)
            {
                case "screen":
                    return null;
                case "click":
                    return Click(name);
                case "type":
                    InputField field = Visible<InputField>().FirstOrDefault(f => f.name == name);
                    if (field == null) return "no input field " + name;
                    field.text = rest ?? "";
                    // Setting text alone does not raise onEndEdit, so it is raised here, as when a
                    // user finishes editing.
                    field.onEndEdit.Invoke(field.text);
                    return null;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(name, out key)) return "no key " + name;
                    Player.PressKey(key);
                    return null;
                case "tap":
                    // A tap at pixel (1, 1), near the screen corner.
                    Player.Tap(new Vector3(1, 1, 0));
                    return null;
                case "drag":
                    // Starts at the screen centre and moves vertically by the given amount. With
                    // no amount given it moves by 0.
                    Player.Touch(new Vector2(Player.ScreenWidth / 2f, Player.ScreenHeight / 2f), new Vector2(0, Number(name)));
                    return null;
                case "slide":
                    Slider slider = Visible<Slider>().FirstOrDefault(s => s.name == name);
                    if (slider == null) return "no slider " + name;
                    // Same order as a real drag: enter, down, change the value, up, exit.
                    Player.SendPointer(slider.gameObject, EventTriggerType.PointerEnter);
                    Player.SendPointer(slider.gameObject, EventTriggerType.PointerDown);
                    slider.value = Number(rest);
                    Player.SendPointer(slider.gameObject, EventTriggerType.PointerUp);
                    Player.SendPointer(slider.gameObject, EventTriggerType.PointerExit);
                    return null;
                case "scan":
                    // Every shown recogniser sees the name first; then the targets are reported as
                    // tracked.
                    foreach (CloudRecoAbstractBehaviour reco in Visible<CloudRecoAbstractBehaviour>()) reco.CameraSees(name);
                    Track(TrackableBehaviour.Status.TRACKED);
                    return null;
                case "lost":
                    Track(TrackableBehaviour.Status.NOT_FOUND);
                    return null;
                case "found":
                    Track(TrackableBehaviour.Status.TRACKED);
                    return null;
                case "send":
                    GameObject target = Player.Find(name ?? "");
                    if (target == null) return "no object " + name;
                    string[] call = (rest ?? "").Split(new[] { ' ' }, 2);
                    // Sends the optional second word as the message argument, or null when there
                    // is none.
                    target.SendMessage(call[0], call.Length > 1 ? call[1] : null);
                    return null;
                case "wait":
                    Player.Run(Number(name));
                    return null;
                case "quit":
                    Player.Quit();
                    return null;
                default:
                    return "unknown command " + command;
            }
        }

        static string Click(string name)
        {
            // uGUI buttons come first. GUI items are tapped at their position only if no Button
            // has the name.
            Button button = Visible<Button>().FirstOrDefault(b => b.name == name);
            if (button != null)
            {
                button.OnPointerClick(new PointerEventData());
                return null;
            }
            GUITexture item = Visible<GUIItem>().Where(i => i.name == name).Select(i => i.guiTexture).FirstOrDefault(t => t != null)
                ?? Visible<GUITexture>().FirstOrDefault(t => t.name == name);
            if (item == null) return "no button " + name;
            Vector3 centre = item.transform.position;
            // The position is a fraction of the screen. For example, 0.5 on a 1280-wide screen
            // taps x 640.
            Player.Tap(new Vector3(centre.x * Player.ScreenWidth, centre.y * Player.ScreenHeight, 0));
            return null;
        }

        static void Track(TrackableBehaviour.Status status)
        {
            foreach (TrackableBehaviour t in Visible<TrackableBehaviour>()) t.OnTrackerUpdate(status);
        }

        /// <summary>
        /// Missing text gives 0. Text that is not a number throws FormatException.
        /// </summary>
        static float Number(string text) { return float.Parse(text ?? "0", CultureInfo.InvariantCulture); }

        static bool Shown(GameObject go)
        {
            Vector3 scale = go.transform.lossyScale;
            // Zero scale counts as hidden, as with the popup before it grows.
            return go.activeInHierarchy && scale.x != 0 && scale.y != 0;
        }

        static IEnumerable<T> Visible<T>()
        {
            return Player.SceneObjects.Where(Shown).SelectMany(o => o.GetComponents<T>());
        }

        // Every shown Text, GUIText, InputField, Button, GUI item, Slider, Image and renderer with a
        // texture, in scene order, then what GUI.DrawTexture drew in the last frame.
        public static string Screen()
        {
            var lines = new List<string>();
            // Text components inside input fields are left out, so a field's text is not listed
            // twice.
            var fieldTexts = new HashSet<Text>(Visible<InputField>().Select(f => f.textComponent));
            foreach (GameObject go in Player.SceneObjects.Where(Shown))
            {
                GUIItem item = go.GetComponent<GUIItem>();
                foreach (Component c in go.GetComponents<Component>())
                {
                    Behaviour behaviour = c as Behaviour;
                    // GUI items are listed even when disabled, marked "(disabled)".
                    if (c is GUIItem)
                    {
                        GUIText label = go.GetComponent<GUIText>();
                        GUIToggleButton toggle = c as GUIToggleButton;
                        // A toggle counts as checked when its selection index is 1.
                        lines.Add("item " + go.name + (label != null && label.text != "" ? ": " + label.text : "")
                            + (toggle != null ? (toggle.miCurrentSelectionIndex == 1 ? " [x]" : " [ ]") : "")
                            + (behaviour.enabled ? "" : " (disabled)"));
                    }
                    else if (behaviour != null && !behaviour.enabled) continue;
                    else if (c is GUIText && item == null && ((GUIText)c).text != "") lines.Add("guitext " + go.name + ": " + Flat(((GUIText)c).text));
                    else if (c is Text && !fieldTexts.Contains((Text)c) && ((Text)c).text != "") lines.Add("text " + go.name + ": " + Flat(((Text)c).text));
                    else if (c is InputField) lines.Add("field " + go.name + ": " + ((InputField)c).text);
                    else if (c is Button) lines.Add("button " + go.name + (((Button)c).interactable ? "" : " (not interactable)"));
                    else if (c is Slider) lines.Add(string.Format(CultureInfo.InvariantCulture, "slider {0}: {1:0.0#} of {2:0.0#}", go.name, ((Slider)c).value, ((Slider)c).maxValue));
                    else if (c is Image) lines.Add(string.Format(CultureInfo.InvariantCulture, "image {0}: filled {1:0.00}", go.name, ((Image)c).fillAmount));
                    else if (c is Renderer && ((Renderer)c).enabled)
                        lines.Add("renderer " + go.name + (go.transform.parent != null ? " on " + go.transform.parent.name : "")
                            + (((Renderer)c).material.mainTexture != null ? " showing " + ((Renderer)c).material.mainTexture.name : ""));
                }
            }
            foreach (var drawn in Player.Drawn) lines.Add("drawn " + drawn.Value.name + " at " + drawn.Key);
            return string.Join("\n", lines) + "\n";
        }

        /// <summary>
        /// For example, "a\nb\n" becomes "a | b": trailing separators are trimmed.
        /// </summary>
        static string Flat(string text) { return text.Replace("\n", " | ").TrimEnd(' ', '|'); }
    }
}
