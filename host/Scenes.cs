// Does the part of Unity's scene files: one builder per scene, registered under the name that
// SceneLoader's SceneDescs give it, creating the objects the scene holds with the fields their
// code reads. The first scene also creates the objects that live for the whole run.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        /// <summary>
        /// The names both SceneLoader and SceneManager use. Every SceneType needs an entry, since
        /// Register reads all four.
        /// </summary>
        public static readonly Dictionary<SceneType, string> Names = new Dictionary<SceneType, string>
        {
            { SceneType.GDPR, "GDPR" }, { SceneType.Loader, "Loader" }, { SceneType.Menu, "Menu" }, { SceneType.Game, "Game" },
        };

        public static void Register()
        {
            SceneManager.RegisterScene(Names[SceneType.GDPR], BuildGdpr);
            SceneManager.RegisterScene(Names[SceneType.Loader], BuildLoader);
            SceneManager.RegisterScene(Names[SceneType.Menu], BuildMenu);
            SceneManager.RegisterScene(Names[SceneType.Game], BuildGame);
        }

        /// <summary>The first scene; when consent is withdrawn it loads again and finds its objects there.</summary>
        static void BuildGdpr()
        {
            // A later load finds GameData already there and returns, so the run keeps one set of
            // persistent objects.
            if (GameData.Instance != null) return;
            CreatePersistentObjects();
            Objects.CreatePersistent<GDPRProvider>("GDPRProvider");
        }

        static void BuildLoader()
        {
            Objects.Create<Loader>("Loader");
        }

        /// <summary>The menu's content is screen UI only; there is no screen here.</summary>
        static void BuildMenu()
        {
        }

        /// <summary>The objects that the scenes share, marked DontDestroyOnLoad.</summary>
        public static void CreatePersistentObjects()
        {
            // Resources.Load gives null when the asset is missing, which leaves ConfigsList null.
            Objects.CreatePersistent<GameData>("GameData", i => i.ConfigsList = Resources.Load<GameConfigsList>("Configs/GameConfigsList"));
            Objects.CreatePersistent<Settings>("Settings", i => i.MigrationCompany = SettingsMigrationCompany.Altetia);
            Objects.CreatePersistent<GamePause>("GamePause");
            Objects.CreatePersistent<GameEventsDispatcher>("GameEventsDispatcher");
            Objects.CreatePersistent<SceneLoader>("SceneLoader", i =>
            {
                // Built from the same Names that Register uses, so each scene name the loader
                // knows has a builder.
                foreach (var pair in Names) i.SceneDescs.Add(new SceneLoader.SceneDesc { Type = pair.Key, Name = pair.Value });
                i.FirstLoadedScenes = new List<SceneType> { SceneType.Menu, SceneType.Game };
            });
            Objects.CreatePersistent<EscButton>("EscButton");
            Objects.CreatePersistent<AudioManager>("AudioManager", i =>
            {
                i.Source = i.gameObject.AddComponent<AudioSource>();
                // One placeholder clip per SoundType, named after it, so no type lacks a SoundRef.
                foreach (AudioManager.SoundType type in Enum.GetValues(typeof(AudioManager.SoundType)))
                    i.Sounds.Add(new AudioManager.SoundRef { Type = type, Clip = new AudioClip { name = type.ToString() } });
            });
            CreateSdkObjects();
        }

        /// <summary>The maker's SDK layer and the analytics, with the popups their code shows.</summary>
        static void CreateSdkObjects()
        {
            Objects.CreatePersistent<AppDeclinationManager>("AppDeclinationManager", i =>
            {
                // Both text assets must exist under Resources: a missing one makes Load return
                // null and .text throw.
                i.Android = JsonUtility.FromJson<AppDeclinationAndroid>(Resources.Load<TextAsset>("AppDeclination/Android").text);
                i.IOS = JsonUtility.FromJson<AppDeclinationIOS>(Resources.Load<TextAsset>("AppDeclination/IOS").text);
            });
            Objects.CreatePersistent<QuaneRioDominoInitializer>("QuaneRioDominoInitializer");
            Objects.CreatePersistent<RewardedVideo.QuaneRioDominoRewardedVideo>("QuaneRioDominoRewardedVideo", i =>
                Objects.SetField(i, "PopupAlert", Popup(i.transform, "Video", "No video could be shown. Please try again later.")));
            Objects.CreatePersistent<QuaneRioDominoBanners>("QuaneRioDominoBanners");
            Objects.CreatePersistent<QuaneRioDominoUtils>("QuaneRioDominoUtils", i =>
            {
                i.PopupContactUsFail = Popup(i.transform, "Contact us", "No e-mail app could be opened.");
                i.PopupRemoveAdsSuccess = Popup(i.transform, "Remove ads", "Ads are removed. Thank you!");
                i.PopupRemoveAdsFail = Popup(i.transform, "Remove ads", "The purchase could not be made.");
                i.PopupRestorePurchaseSuccess = Popup(i.transform, "Restore", "Your purchases are restored.");
                i.PopupRestorePurchaseFail = Popup(i.transform, "Restore", "Your purchases could not be restored.");
            });
            Objects.CreatePersistent<QuaneRioDominoAnalytics>("QuaneRioDominoAnalytics");
            Objects.CreatePersistent<QuaneRioDominoAnalyticsHandler>("QuaneRioDominoAnalyticsHandler");
        }

        /// <summary>
        /// Each popup is a child of parent and named from title. Two popups share "Remove ads" and
        /// two share "Restore", so these names are not unique.
        /// </summary>
        static QuaneRioDominoPopup Popup(Transform parent, string title, string text)
        {
            return Objects.Create<QuaneRioDominoPopup>("Popup " + title, i =>
            {
                i.Title = Objects.Text(title);
                i.Text = Objects.Text(text);
                i.ButtonTextOk = Objects.Text("OK");
                i.OnOk = new UnityEngine.Events.UnityEvent();
            }, parent);
        }

        public static void BuildGame()
        {
            // The MainCamera tag is what Unity's Camera.main looks for.
            var camera = Objects.Create<Camera>("Main Camera", i => i.tag = "MainCamera");
            Objects.Create<TileViewFactory>("TileViewFactory", i =>
            {
                i.TilePrefab = Prefabs.Tile();
                i.TileScoreAnimatorPrefab = Prefabs.TileScoreAnimator();
            });
            Objects.Create<TileViewRegistry>("TileViewRegistry");
            // A Screen Space - Camera canvas: it moves with the camera, the play area at its centre.
            var canvas = Objects.Create<Canvas>("Canvas", i => ((RectTransform)i.transform).sizeDelta = new Vector2(Screen.width, Screen.height), camera.transform);
            var playArea = Objects.Create<TableLayoutPlayArea>("PlayArea",
                i => ((RectTransform)i.transform).sizeDelta = new Vector2(Screen.width, Screen.height * 0.6f), canvas.transform);
            Objects.Create<TableLayout>("Table", i =>
            {
                i.TablePlayArea = playArea;
                i.gameObject.AddComponent<CameraZoom>();
                i.gameObject.AddComponent<TableLayoutHandler>();
            });
            Objects.Create<TablePlaceholders>("TablePlaceholders", i =>
            {
                // Eight markers, each one by two units like the tile from Prefabs.Tile.
                i.MarkerSize = new Vector2(1, 2);
                i.Markers = new TablePlaceholderMarker[8];
                for (int n = 0; n < i.Markers.Length; n++)
                {
                    i.Markers[n] = Objects.Child(i.transform, "Marker").AddComponent<TablePlaceholderMarker>();
                    i.Markers[n].ScoreLabel = Objects.Child(i.Markers[n].transform, "ScoreLabel").AddComponent<TextMesh>();
                }
            });
            Objects.Create<TableCleaning>("TableCleaning");
            Objects.Create<ActorControllerRegistry>("ActorControllerRegistry");
            Objects.Create<GameSoundHandler>("GameSoundHandler");
            Objects.Create<GameController>("GameController");
            Objects.Create<QuaneRioDominoRateAppHandler>("QuaneRioDominoRateAppHandler", i => i.DelayShowRateUs = 3f);
            Objects.Create<QuaneRioDominoChallenges>("QuaneRioDominoChallenges");
            Objects.Create<QuaneRioDominoCustomEventsHandler>("QuaneRioDominoCustomEventsHandler");
        }
    }
}
