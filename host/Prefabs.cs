// Does the part of Unity's prefab assets: the tile and its score animator, built from the game's
// real view components, with blank placeholder art (sprites hold no image).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds inactive prefab roots in code, wiring each field the way a prefab asset would hold
    /// it.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>
        /// A tile one unit wide and two long, face 0 on top. Each linker sits on an edge with its
        /// up vector pointing out of the tile.
        /// </summary>
        public static GameObject Tile()
        {
            var root = new GameObject("Tile");
            // The root goes inactive before any component is added, so in Unity none of them gets
            // Awake or OnEnable before the fields below are set.
            root.SetActive(false);
            var t = root.transform;
            var view = root.AddComponent<TileView>();
            var motion = root.AddComponent<TileViewMotion>();
            var highlighting = root.AddComponent<TileViewHighlighting>();
            var scoreAnim = root.AddComponent<TileViewScoreAnim>();
            var shadow = root.AddComponent<TileViewShadow>();

            var visual = Objects.Child(t, "Visual").transform;
            motion.TileView = view;
            motion.Visual = visual;
            motion.LinkToTileEase = LeanTweenType.easeOutQuad;
            motion.CleanTableEase = LeanTweenType.easeOutQuad;
            highlighting.HighlightColor = Color.yellow;
            highlighting.Sprites = new[] { Objects.Child(visual, "Sprite").AddComponent<SpriteRenderer>() };
            scoreAnim.VisualContent = visual;
            shadow.Shadow = Objects.Child(t, "Shadow").transform;
            // Looking up keeps the default configuration; looking down, left and right turns the
            // shadow 180, 90 and -90 degrees about z.
            shadow.TileLookUp = new TileViewShadow.ShadowConfiguration();
            shadow.TileLookDown = new TileViewShadow.ShadowConfiguration { EulerZ = 180 };
            shadow.TileLookLeft = new TileViewShadow.ShadowConfiguration { EulerZ = 90 };
            shadow.TileLookRight = new TileViewShadow.ShadowConfiguration { EulerZ = -90 };

            view.Highlighting = highlighting;
            view.Motion = motion;
            view.ScoreAnim = scoreAnim;
            // Index 0 is face 0 at y 0.5 and index 1 is face 1 at y -0.5, so each face fills one
            // half of the two-unit length.
            view.Faceses = new List<FaceView> { Face(visual, "Face0", 0.5f), Face(visual, "Face1", -0.5f) };
            // A z turn of 90 points a linker's up at -x, -90 points it at +x and 180 at -y; the
            // two ends sit at y 1 and y -1.
            view.LinkerFace0Top = Linker(t, "LinkerFace0Top", new Vector3(0, 1), 0);
            view.LinkerFace0Left = Linker(t, "LinkerFace0Left", new Vector3(-0.5f, 0.5f), 90);
            view.LinkerFace0Right = Linker(t, "LinkerFace0Right", new Vector3(0.5f, 0.5f), -90);
            view.LinkerFace1Top = Linker(t, "LinkerFace1Top", new Vector3(0, -1), 180);
            // Face 1 reads from the other end, so its left is at +x and its right at -x.
            view.LinkerFace1Left = Linker(t, "LinkerFace1Left", new Vector3(0.5f, -0.5f), -90);
            view.LinkerFace1Right = Linker(t, "LinkerFace1Right", new Vector3(-0.5f, -0.5f), 90);
            view.LinkerMiddleLeft = Linker(t, "LinkerMiddleLeft", new Vector3(-0.5f, 0), 90);
            view.LinkerMiddleRight = Linker(t, "LinkerMiddleRight", new Vector3(0.5f, 0), -90);
            return Engine.AsPrefab(root);
        }

        public static GameObject TileScoreAnimator()
        {
            var root = new GameObject("TileScoreAnimator");
            root.SetActive(false);
            root.AddComponent<Animator>();
            return Engine.AsPrefab(root);
        }

        static TileViewLinker Linker(Transform parent, string name, Vector3 position, float eulerZ)
        {
            return Objects.Child(parent, name, position, eulerZ).AddComponent<TileViewLinker>();
        }

        /// <summary>Seven pips: top-left, top-right, middle-left, centre, middle-right, bottom-left, bottom-right.</summary>
        static FaceView Face(Transform parent, string name, float y)
        {
            var face = Objects.Child(parent, name, new Vector3(0, y)).AddComponent<FaceView>();
            var positions = new[] { new Vector3(-0.3f, 0.3f), new Vector3(0.3f, 0.3f), new Vector3(-0.3f, 0), Vector3.zero,
                new Vector3(0.3f, 0), new Vector3(-0.3f, -0.3f), new Vector3(0.3f, -0.3f) };
            face.AllDots = new List<DotView>();
            foreach (var position in positions)
            {
                face.AllDots.Add(Objects.Child(face.transform, "Dot", position).AddComponent<DotView>());
            }
            // Entry v lists the dot indices for value v: 0 shows none, and 5 shows the four
            // corners and the centre.
            var layouts = new[] { new int[0], new[] { 3 }, new[] { 0, 6 }, new[] { 0, 3, 6 }, new[] { 0, 1, 5, 6 },
                new[] { 0, 1, 3, 5, 6 }, new[] { 0, 1, 2, 4, 5, 6 } };
            foreach (var layout in layouts)
            {
                var representation = new FaceView.FaceValueRepresentation { Dots = new List<DotView>() };
                foreach (var index in layout) representation.Dots.Add(face.AllDots[index]);
                face.DotsPerValue.Add(representation);
            }
            return face;
        }
    }
}
