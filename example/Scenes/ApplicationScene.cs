// The host's part of the engine: the "Loading" and "Application" scenes built in code, with blank
// placeholder art, the way the scene files would hold them.
using System.Collections.Generic;
using AlnoTro;
using DranoLia.GUI;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using static Example.Build;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// These names must match the ones passed to Player.LoadScene. Session.Start loads
        /// "Loading" unless told otherwise.
        /// </summary>
        public static void Register()
        {
            Player.RegisterScene("Loading", Loading);
            Player.RegisterScene("Application", Application);
            Player.RegisterScene("Tools", Tools);
        }

        static void Loading()
        {
            Add<Camera>(Obj("Main Camera"));
            Test test = Add<Test>(Obj("Test"));
            test.slider = Add<Slider>(Obj("LoadingSlider"));
            Add<LoadingScreenHandler>(Obj("LoadingScreen"));
        }

        static void Application()
        {
            Camera mainCamera = Add<Camera>(Obj("Main Camera"));

            // Created first, so that its Instance is set before ApplicationManager's Start can show
            // a popup.
            GameObject popupObject = Obj("ServicesErrorPopup");
            ServicesErrorPopupHandler popup = Add<ServicesErrorPopupHandler>(popupObject);
            popup.popupBlackBG = Obj("PopupBlackBG", popupObject, false);
            popup.popupBGObject = Obj("PopupBG", popupObject);
            // Starts at zero scale, matching startScale, so it is hidden. Session.Shown also
            // treats zero scale as not shown.
            popup.popupBGObject.transform.localScale = Vector3.zero;
            popup.HeadingLine = Label(popup.popupBGObject, "PopupHeading");
            popup.MessageLine = Label(popup.popupBGObject, "PopupMessage");
            // Grows from zero to full size over 0.3 s, holds for 2 s, then shrinks over 0.3 s: 2.6
            // s in all.
            popup.startScale = Vector3.zero;
            popup.endScale = Vector3.one;
            popup.moveToSHowTime = 0.3f;
            popup.waitingTime = 2f;
            popup.moveBackTime = 0.3f;

            Add<WebResponseHandler>(Obj("WebResponseHandler"));
            Add<DownLoadController>(Obj("DownLoadController"));

            GameObject barObject = Obj("LoadingBar");
            LoadingBarHandler bar = Add<LoadingBarHandler>(barObject);
            bar._Text = Label(barObject, "LoadingText");
            // An Image, so Session.Screen reports its fillAmount.
            bar._fillerImage = Add<Image>(Obj("LoadingFiller", barObject));

            // Holds prefabs, not instances. AppArSCreenHandler instantiates them through
            // GUIPrefabMapper.Instance when an add-on is opened.
            GUIPrefabMapper mapper = Add<GUIPrefabMapper>(Obj("GUIPrefabMapper"));
            mapper.textMediaGUIPrefab = TextMediaPanel();
            mapper.TextWithHyperLinkPrefab = TextWithLinkPanel();
            mapper.AudioPlayerPrefab = AudioPlayer();
            mapper.CommentSubScreenObjPrefab = CommentPanel();
            mapper.ShareAssetsObjPrefab = ShareAssetPanel();
            mapper.ShareExperenceObjPrefab = ShareExperiencePanel();
            mapper.SurveySubScreenPrefab = SurveyPanel();

            // The AR session: inactive until an event is entered.
            GameObject arCamera = Obj("ARCamera");
            Add<Camera>(arCamera);
            CloudRecoBehaviour cloudReco = Add<CloudRecoBehaviour>(arCamera);
            GameObject imageTarget = Obj("ImageTarget", arCamera);
            ImageTargetBehaviour trackable = Add<ImageTargetBehaviour>(imageTarget);
            GameObject screenPlace = Obj("ScreenPlace", arCamera);
            // Two units in front of the AR camera, as a child of it, so it follows the camera.
            screenPlace.transform.localPosition = new Vector3(0, 0, 2);
            ArAppContentManager content = Add<ArAppContentManager>(arCamera);
            content.trackableBehaviour = trackable;
            content.emptyGameObject = Obj("EmptyAugmentation", imageTarget);
            // The augmentation starts as the empty placeholder under the image target.
            content.AugmentationObject = content.emptyGameObject;
            content.VideoPlayerObjectPrefab = VideoPlayerObject();
            content.VideoScruberPrefab = VideoScruber();
            content.AnimationsManager = Add<AnimationsManager>(arCamera);
            content.AnimationsManager.screenPlace = screenPlace.transform;
            ARAppControler arApp = Add<ARAppControler>(arCamera);
            arApp.contentmanager = content;
            arApp.cloudRecoBehaviour = cloudReco;
            arApp.mainCamera = mainCamera;
            // Shares the same CloudRecoBehaviour and content manager as ARAppControler, so both
            // act on one AR session.
            CloudRecoHandler recoHandler = Add<CloudRecoHandler>(arCamera);
            recoHandler.cloudRecoBehaviour = cloudReco;
            recoHandler.contentManager = content;

            EventSelection eventSelection = Add<EventSelection>(Obj("EventSelection"));

            GameObject appObject = Obj("ApplicationManager");
            AudioSource click = Add<AudioSource>(appObject);
            // Off, so the click plays only when a script asks for it.
            click.playOnAwake = false;
            // 4000 samples at 8000 Hz on one channel give a half-second clip.
            click.clip = AudioClip.Create("click", 4000, 1, 8000, false);
            ApplicationManager app = Add<ApplicationManager>(appObject);
            // A prefab built here, not an instance in the scene.
            app.screenManagerObject = ScreenManagerPrefab();
            app.eventInitControler = eventSelection;
            app.arAppControler = arApp;
        }

        static GameObject ScreenManagerPrefab()
        {
            GameObject prefab = Prefab("ScreenManager");
            ScreenManager manager = Add<ScreenManager>(prefab);
            // Must equal the name of one of the screen prefabs below. "AppHomeScreen" is the one
            // HomeScreen makes.
            Set(manager, "defaultScreen", "AppHomeScreen");
            Set(manager, "screens", new List<GameObject> {
                HomeScreen(), DescriptionScreen(), LoginScreen(), RegistrationScreen(), ArScreen(), PollQuestions()
            });
            return prefab;
        }

        static GameObject HomeScreen()
        {
            GameObject prefab = Prefab("AppHomeScreen");
            AppHomeScreenGUIHandler home = Add<AppHomeScreenGUIHandler>(prefab);
            // A template for the rows in the event list, 0.6 wide and 0.1 high.
            GameObject eventButton = Prefab("EventButton");
            Place(eventButton, 0, 0, 0.6f, 0.1f);
            Add<GUITexture>(eventButton);
            Add<GUIText>(eventButton);
            Add<GUIItemButton>(eventButton);
            home.mainMenu = Add<MainMenuScreenGUI>(Obj("EventList", prefab));
            home.mainMenu.buttonPrefab = eventButton;
            // The first row is centred at 0.75 high; rows are 0.15 apart.
            home.mainMenu.startPosition = new Vector3(0.5f, 0.75f, 0);
            home.mainMenu.rowColumnPosDifference = new Vector2(0, 0.15f);
            return prefab;
        }

        static GameObject DescriptionScreen()
        {
            GameObject prefab = Prefab("EventDiscriptionScreenHandler");
            EventDiscriptionScreenHandler description = Add<EventDiscriptionScreenHandler>(prefab);
            description.eventNameObj = Label(prefab, "EventName");
            description.eventDiscriptionObj = Label(prefab, "EventDescription");
            description.eventMessageObj = Label(prefab, "EventMessage");

            GameObject uiScreen = Obj("EventScreen", prefab);
            EventScreenHandler screen = Add<EventScreenHandler>(uiScreen);
            description.newScreen = screen;
            UiButton(uiScreen, "EnterBT");
            description.BackButton = UiButton(uiScreen, "BackBT").gameObject;
            description.ShareableButtonObject = UiButton(uiScreen, "Share_Button").gameObject;
            description.RecomendButtobObject = UiButton(uiScreen, "Recommend_Button").gameObject;

            // Created inactive, like the recommend panel below, so neither shows until something
            // activates it.
            GameObject share = Obj("SharePanel", prefab, false);
            IsShareScreenHandler shareHandler = Add<IsShareScreenHandler>(share);
            // The same 10 as the registration screen's mobile field.
            shareHandler.mobileField = Field(share, "ShareMobileField", 10);
            shareHandler.errorText = Label(share, "ShareError");
            SelfButton(share, "Submit_Button", shareHandler, "OnButtonClicked");
            SelfButton(share, "Close_Button", shareHandler, "OnButtonClicked");
            screen.shareScreen = shareHandler;

            GameObject recommend = Obj("RecommendPanel", prefab, false);
            IsRecommendableScreenhandler recommendHandler = Add<IsRecommendableScreenhandler>(recommend);
            recommendHandler.mobileField = Field(recommend, "RecommendMobileField", 10);
            recommendHandler.errorText = Label(recommend, "RecommendError");
            SelfButton(recommend, "Submit_Button", recommendHandler, "OnButtonClicked");
            SelfButton(recommend, "Close_Button", recommendHandler, "OnButtonClicked");
            screen.recommendScreen = recommendHandler;
            return prefab;
        }
    }
}
