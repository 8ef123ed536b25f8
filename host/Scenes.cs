using System;
using UnityEngine;

namespace PRIREREN.Host
{
    /// <summary>
    /// The scene table: for each scene that the code loads, its GameObjects, their components (by class name) and the
    /// inspector values that matter. Fields left out get blank placeholders (see SceneBuilder). The first scene starts.
    /// </summary>
    public static class Scenes
    {
        // before All, which uses them (static fields start in declaration order)
        private static readonly Value.Placeholder Asset = new Value.Placeholder();
        private static readonly Value.Placeholder Movie = new Value.Placeholder { Type = typeof(MovieTexture) };

        public static readonly SceneSpec[] All =
        {
            new SceneSpec("Intro",
                new ObjectSpec("Main Camera",
                    C("Camera"),
                    C("AudioSource"),
                    C("LogoFader", ("Textures", new object[] { Movie, Movie, Movie, Movie }), ("AudioClips", Len(4)))).Tagged("MainCamera"),
                GeneralSkin()),

            Menu("Menu"),
            Menu("MenuNight"),

            new SceneSpec("Menu_Campaign",
                Camera(),
                Obj("Campaign", C("CampaignGameManager"), C("CampaignAssetHolder")),
                AssetHolder(), GeneralSkin(), MusicPlayer()),

            // The camera looks down on the carousel (1 unit = the screen's height), whose collider covers the GUI zone that
            // MenuCarrousel reads the pointer in (its arrows: the left and right 5/16); one civilization banner each.
            new SceneSpec("Menu_Solo",
                Camera().At(0f, 0.8660254f, 0f).Rotated(90f, 0f, 0f),
                Obj("CarrouselSelector", C("CarrouselSelectorGameManager")),
                Obj("MenuCarrousel", C("MenuCarrousel"), C("Collider")).At(-0.1015625f, -0.005f, 0.0390625f).Scaled(0.8385417f, 0.01f, 0.5625f).With(
                    Obj("Civ0", C("MeshRenderer")), Obj("Civ1", C("MeshRenderer")), Obj("Civ2", C("MeshRenderer")),
                    Obj("Civ3", C("MeshRenderer")), Obj("Civ4", C("MeshRenderer"))),
                Obj("AssetHolder", C("AssetHolder", ("CivBannerTex", Len(5)), ("CivDisabledBannerTex", Len(5))), C("AudioSource")),
                GeneralSkin(), MusicPlayer()),

            new SceneSpec("Menu_Training",
                Camera(),
                Obj("MenuTraining", C("MenuTraining")),
                AssetHolder(), GeneralSkin(), MusicPlayer()),

            new SceneSpec("Menu_Multi",
                Camera(),
                Obj("MenuMulti", C("MenuMultiManager", ("MenuRoot", Ref("MenuRoot")), ("CarrousselRoot", Ref("CarrousselRoot")))),
                Obj("MenuRoot"),
                Carrousel("CarrousselRoot"),
                Obj("BGMenu1", C("MeshRenderer")),
                Obj("BGMenu2", C("MeshRenderer")),
                AssetHolder(), GeneralSkin(), MusicPlayer()),

            new SceneSpec("Menu_Trophies",
                Camera(),
                Obj("MenuTrophies", C("MenuTrophies"), C("TrophiesAssetHolder")),
                AssetHolder(), GeneralSkin()),

            new SceneSpec("Menu_HighScores",
                Camera(),
                Obj("MenuHighScores", C("MenuHighScores"), C("HighScoresAssetHolder")),
                Obj("BGScore", C("GUITexture")),
                AssetHolder(), GeneralSkin()),

            new SceneSpec("BoardGame",
                Camera(
                    C("BoardCameraController", ("FrustumLimit", Ref("FrustumLimit", "Collider"))),
                    C("CustomCursor")).At(0f, 5f, -5f).Rotated(45f, 0f, 0f),
                Obj("FrustumLimit", C("Collider")).Scaled(20f, 1f, 10f),
                // The board is a flat plane mesh 10 units wide (the parent's scale) that BoardVisual stretches to the map (2:1).
                Obj("BoardPlane").Scaled(10f, 1f, 10f).With(
                    Obj("Board", C("BoardVisual", ("SelectionTexture", (Func<object>)SelectionTexture)), C("MeshRenderer"), C("Collider")).Scaled(2f, 1f, 1f)),
                Obj("BoardGame",
                    C("BoardGameManager",
                        ("RingPrefab", Prefabs(5, i => Obj("Ring" + i, C("MeshRenderer")))),
                        ("BannerPrefab", Prefab(Obj("Banner", C("SkinnedMeshRenderer"), C("MeshRenderer"), C("Collider"), C("AudioSource")))),
                        ("ShipPrefab", Prefab(Obj("Ship", C("SkinnedMeshRenderer"), C("MeshRenderer"), C("Collider"), C("AudioSource")))),
                        ("SpacialSoundEmitterPrefab", Prefab(Obj("SpacialSoundEmitter", C("SpacialSoundEmitter"), C("AudioSource", ("clip", Asset))))),
                        ("CityPrefab", Prefabs(5, i => Obj("City" + i, C("MeshRenderer"), C("Collider")))),
                        ("WallPrefab", Prefabs(2, i => Obj("Wall" + i, C("MeshRenderer")))),
                        ("VDLMPrefab", Prefabs(5, i => Obj("VDLM" + i, C("MeshRenderer"), C("Collider")))),
                        ("HeroPrefab", Prefabs(7, i => Obj("Hero" + i, C("HeroAnimator"), C("Animation", ("_states", HeroAnimations())), C("MeshRenderer"), C("Collider"), C("AudioSource")))),
                        ("MoneyPrefab", Prefab(Obj("Money", C("MeshRenderer")))),
                        ("SourceColor", Color.yellow), ("ValidDestinationColor", new Color(0f, 1f, 0f, 1f)), ("InvalidDestinationColor", Color.red)),
                    C("HaxEntry")),
                Obj("BoardAudio", C("BoardDualAudioPlayer", ("OccidentalAmbiance", Ref("OccidentalAmbiance", "AudioSource")), ("OrientalAmbiance", Ref("OrientalAmbiance", "AudioSource")))).With(
                    Obj("OccidentalAmbiance", C("AudioSource", ("clip", Asset))),
                    Obj("OrientalAmbiance", C("AudioSource", ("clip", Asset)))),
                AssetHolder(), GeneralSkin()),

            new SceneSpec("PuzzleGame",
                Camera(C("CustomCursor")).At(0f, 10f, 0f).Rotated(90f, 0f, 0f),
                Obj("PuzzleGame", C("PuzzleGameManager", ("GUIBackground", Ref("GUIBackground"))), C("PuzzleAudioPlayer", ("LocalAmbiance", Ref("PuzzleGame", "AudioSource"))), C("AudioSource", ("clip", Asset))),
                Obj("GUIBackground"),
                // The grid is a flat plane mesh 10 units wide (the parent's scale); tokens stand on it, under the pointer.
                Obj("GridPlane").Scaled(10f, 0.1f, 10f).With(Obj("Grid",
                    C("GridVisual",
                        ("TokenPrefabs", Prefabs(24, i => Obj("Token" + i, C("MeshRenderer"), C("Collider")))),
                        ("PowerPrefabs", Prefabs(24, i => Obj("Power" + i, C("MeshRenderer")))),
                        // legacy particle effects: the emitter is off until Particle_killer turns it on, and removes it after its particles' energy
                        ("ExploPrefabs", Prefabs(24, i => Obj("Explo" + i, C("ParticleEmitter", ("emit", false), ("maxEnergy", 1f)), C("Particle_killer")))),
                        ("TokenRoundBox", Prefab(Obj("TokenRoundBox", C("MeshRenderer")))),
                        ("TokenLock", Prefab(Obj("TokenLock", C("MeshRenderer")))),
                        ("TokenUnlock", Prefab(Obj("TokenUnlock", C("MeshRenderer")))),
                        ("TokenMonsterAttack", Prefab(Obj("TokenMonsterAttack", C("MeshRenderer")))),
                        ("Effect2DPrefab", Prefab(Obj("Effect2D", C("MeshRenderer"), C("Animation", ("clip", Asset)))))),
                    C("MeshRenderer"), C("Collider")).Scaled(0.9f, 1f, 0.9f)),
                Obj("AssetHolder", C("AssetHolder", ("CursorPrefab", Prefab(Obj("Cursor", C("MeshRenderer"))))), C("AudioSource"), C("SoundAssetHolder")),
                GeneralSkin()),

            new SceneSpec("Outro",
                Camera(),
                Obj("Outro", C("Outro"))),

            // Developer tools, started by name (dotnet run --project host -- UnitTweaker): the unit tweaker, whose Fight! loads PuzzleGame additively,
            // and the anchor editor on the board (the selection texture needs the map, which GameSingleton loads).
            new SceneSpec("UnitTweaker",
                Camera(),
                Obj("UnitTweaker", C("UnitTweakerManager", ("BannerTextures", Len(5))))),

            new SceneSpec("MapTools",
                Camera().At(0f, 10f, 0f).Rotated(90f, 0f, 0f),
                // a thin board, under the anchor cube that MapTools puts on it
                Obj("BoardPlane").Scaled(10f, 0.01f, 10f).With(
                    Obj("Board", C("BoardVisual", ("SelectionTexture", (Func<object>)(() => GameSingleton.Instance == null ? null : SelectionTexture()))), C("MeshRenderer"), C("Collider")).Scaled(2f, 1f, 1f)),
                Obj("MapTools", C("MapTools"))),
        };

        private static SceneSpec Menu(string name)
        {
            return new SceneSpec(name,
                Camera(),
                Obj("Menu", C("MenuIntroGameManager",
                    ("BounceFactor", 0.3f), ("Gravity", 3f), ("InitialSpeed", 0f), ("TimeBeforeAnimation", 0.5f), ("BounceNumbers", 2))),
                AssetHolder(), GeneralSkin(), MusicPlayer());
        }

        private static ObjectSpec Camera(params ComponentSpec[] more)
        {
            ComponentSpec[] all = new ComponentSpec[more.Length + 1];
            all[0] = C("Camera");
            more.CopyTo(all, 1);
            return new ObjectSpec("Main Camera", all).Tagged("MainCamera");
        }

        /// <summary>The hero model's animations (HeroAnimator plays "idle_base" and picks others at random).</summary>
        private static System.Collections.Generic.List<AnimationState> HeroAnimations()
        {
            return new System.Collections.Generic.List<AnimationState> { new AnimationState { name = "idle_base" }, new AnimationState { name = "victory" } };
        }

        /// <summary>BoardVisual's selection texture (1024x512, y up): each region's rectangle of the map painted with alpha id/255.</summary>
        private static object SelectionTexture()
        {
            Texture2D t = new Texture2D(1024, 512);
            for (int id = 1; id <= MapInfo.Instance.RegionCount; id++)
            {
                MapInfo.Rect2D r = MapInfo.Instance.GetTextureRect(id);
                for (int x = (int)r.topLeft.x; x <= r.bottomRight.x; x++)
                    for (int y = (int)r.topLeft.y; y <= r.bottomRight.y; y++)
                        t.SetPixel(x, t.height - 1 - y, new Color(0f, 0f, 0f, id / 255f));
            }
            return t;
        }

        private static ObjectSpec GeneralSkin() { return Obj("GeneralSkin", C("GeneralSkin")); }

        private static ObjectSpec AssetHolder() { return Obj("AssetHolder", C("AssetHolder"), C("AudioSource")); }

        private static ObjectSpec MusicPlayer() { return Obj("MusicPlayer", C("MusicPlayer"), C("AudioSource", ("clip", Asset))); }

        /// <summary>The rotating carousel and its five civilizations.</summary>
        private static ObjectSpec Carrousel(string name)
        {
            return Obj(name, C("MenuCarrousel")).With(
                Obj("Civ0", C("MeshRenderer")), Obj("Civ1", C("MeshRenderer")), Obj("Civ2", C("MeshRenderer")),
                Obj("Civ3", C("MeshRenderer")), Obj("Civ4", C("MeshRenderer")));
        }

        private static ObjectSpec Obj(string name, params ComponentSpec[] components) { return new ObjectSpec(name, components); }
        private static ComponentSpec C(string type, params (string, object)[] fields) { return new ComponentSpec(type, fields); }
        private static Value.Length Len(int n) { return new Value.Length { N = n }; }
        private static Value.Ref Ref(string obj, string component = null) { return new Value.Ref { Object = obj, Component = component }; }
        private static Value.Prefab Prefab(ObjectSpec spec) { return new Value.Prefab { Spec = spec }; }
        private static Value.Prefabs Prefabs(int n, Func<int, ObjectSpec> spec) { return new Value.Prefabs { N = n, Spec = spec }; }
    }
}
