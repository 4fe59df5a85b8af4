// The host's part of the engine: the AR screen and the media prefabs of the "Application" scene,
// built in code with blank placeholder art.
using DranoLia.GUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// These item names must match the cases in AppArSCreenHandler.OnSelectedEvent, or a tap on
        /// the item does nothing. The add-on row runs along y 0.1, from x 0.1 to 0.9 in steps of
        /// 0.2.
        /// </summary>
        static GameObject ArScreen()
        {
            GameObject prefab = Prefab("AppARScreen");
            AppArSCreenHandler screen = Add<AppArSCreenHandler>(prefab);
            screen.closeButton = Item<GUIItemButton>(prefab, "CloseBT", 0.92f, 0.92f, 0.1f, 0.1f, "X").gameObject;
            screen.LikeBT = Item<GUIItemButton>(prefab, "LikeBT", 0.1f, 0.1f, 0.12f, 0.1f, "Like").gameObject;
            // A child of the like button, placed 0.6 above it.
            screen.likeCountText = GText(screen.LikeBT, "LikeCount", 0, 0.6f);
            screen.CommentBT = Item<GUIItemButton>(prefab, "CommentBT", 0.3f, 0.1f, 0.12f, 0.1f, "Comments").gameObject;
            screen.ShareAssetBT = Item<GUIItemButton>(prefab, "ShareAssetBT", 0.5f, 0.1f, 0.12f, 0.1f, "Share").gameObject;
            screen.ShareExpBT = Item<GUIItemButton>(prefab, "ShareExpBT", 0.7f, 0.1f, 0.12f, 0.1f, "Tell a friend").gameObject;
            screen.SurveyBT = Item<GUIItemButton>(prefab, "SurveyBT", 0.9f, 0.1f, 0.12f, 0.1f, "Survey").gameObject;
            return prefab;
        }

        static GameObject TextMediaPanel()
        {
            GameObject prefab = Prefab("TextMediaPanel");
            TextMediaGUIHandler panel = Add<TextMediaGUIHandler>(prefab);
            panel.Heading = Label(prefab, "TextHeading");
            panel.TextValue = Label(prefab, "TextBody");
            UiButton(prefab, "TextClose", panel, "OnCloseMedia");
            return prefab;
        }

        static GameObject TextWithLinkPanel()
        {
            GameObject prefab = Prefab("TextWithLinkPanel");
            TextWithHyperLinkhandler panel = Add<TextWithHyperLinkhandler>(prefab);
            panel.headerText = Label(prefab, "LinkHeading");
            panel.textToDisplay = Label(prefab, "LinkText");
            SelfButton(prefab, "Click_Button", panel, "OnButtonClicked");
            UiButton(prefab, "LinkClose", panel, "OnCloseMedia");
            return prefab;
        }

        static GameObject AudioPlayer()
        {
            GameObject prefab = Prefab("AudioSlider");
            AudioPlayerHandler player = Add<AudioPlayerHandler>(prefab);
            player.mySlider = Add<Slider>(prefab);
            player.audioPlayer = Add<AudioSource>(prefab);
            return prefab;
        }

        static GameObject VideoPlayerObject()
        {
            GameObject prefab = Prefab("VideoPlayer");
            Add<ArVideoPlayer>(prefab);
            // A renderer, so Session.Screen can list what the video shows.
            Add<Renderer>(prefab);
            return prefab;
        }

        static GameObject VideoScruber()
        {
            GameObject prefab = Prefab("VideoScruber");
            // Set by field name, so the string must match the field in VideoScruberHandler.
            VideoScruberHandler scruber = Add<VideoScruberHandler>(prefab);
            GameObject sliderObject = Obj("VideoSlider", prefab);
            Set(scruber, "sliderReference", Add<Slider>(sliderObject));
            // The pointer handler points back at the scrubber that owns it.
            Add<ScruberPointerHandler>(sliderObject).videoScruberSCRRef = scruber;
            EventTrigger trigger = Add<EventTrigger>(sliderObject);
            // Down and up tell the scrubber when a drag starts and ends. Session's "slide" sends
            // both around the value change.
            trigger.triggers.Add(Trigger(EventTriggerType.PointerDown, scruber, "OnPointerDownCallBack"));
            trigger.triggers.Add(Trigger(EventTriggerType.PointerUp, scruber, "OnPointerUpCallBack"));
            UiButton(prefab, "VideoPlay", scruber, "OnButtonClicked");
            return prefab;
        }

        /// <summary>
        /// Registers the listener by method name. The name must exist on the target for the trigger
        /// to call anything.
        /// </summary>
        static EventTrigger.Entry Trigger(EventTriggerType type, Object target, string method)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(target, method);
            return entry;
        }
    }
}
