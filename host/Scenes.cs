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

        static void BuildGdpr()
        {
            CreatePersistentObjects();
        }

        static void BuildLoader()
        {
            // Loader joins the build with the SDK side.
        }

        static void BuildMenu()
        {
        }

        /// <summary>The objects that the scenes share, marked DontDestroyOnLoad.</summary>
        public static void CreatePersistentObjects()
        {
            Objects.CreatePersistent<GameData>("GameData", i => i.ConfigsList = Resources.Load<GameConfigsList>("Configs/GameConfigsList"));
            Objects.CreatePersistent<Settings>("Settings", i => i.MigrationCompany = SettingsMigrationCompany.Altetia);
            Objects.CreatePersistent<GamePause>("GamePause");
            Objects.CreatePersistent<GameEventsDispatcher>("GameEventsDispatcher");
            Objects.CreatePersistent<SceneLoader>("SceneLoader", i =>
            {
                foreach (var pair in Names) i.SceneDescs.Add(new SceneLoader.SceneDesc { Type = pair.Key, Name = pair.Value });
                i.FirstLoadedScenes = new List<SceneType> { SceneType.Menu, SceneType.Game };
            });
            Objects.CreatePersistent<EscButton>("EscButton");
            Objects.CreatePersistent<AudioManager>("AudioManager", i =>
            {
                i.Source = i.gameObject.AddComponent<AudioSource>();
                foreach (AudioManager.SoundType type in Enum.GetValues(typeof(AudioManager.SoundType)))
                    i.Sounds.Add(new AudioManager.SoundRef { Type = type, Clip = new AudioClip { name = type.ToString() } });
            });
        }

        public static void BuildGame()
        {
            Objects.Create<Camera>("Main Camera", i => i.tag = "MainCamera");
            Objects.Create<TileViewFactory>("TileViewFactory", i =>
            {
                i.TilePrefab = Prefabs.Tile();
                i.TileScoreAnimatorPrefab = Prefabs.TileScoreAnimator();
            });
            Objects.Create<TileViewRegistry>("TileViewRegistry");
            Objects.Create<ActorControllerRegistry>("ActorControllerRegistry");
            Objects.Create<GameSoundHandler>("GameSoundHandler");
            Objects.Create<GameController>("GameController");
        }
    }
}
