// Stand-in for Unity's Canvas, CanvasGroup, CanvasRenderer and Camera: a root canvas is the screen, one unit a pixel (headless engine stand-in).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        public int sortingOrder;

        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>(true) == null; } }

        bool IsOverlay { get { return renderMode == RenderMode.ScreenSpaceOverlay || worldCamera == null; } }

        void OnEnable() { FitScreen(); }

        /// <summary>
        /// A root canvas's RectTransform is the screen: screen size, pivot in the middle, at (w/2, h/2).
        /// </summary>
        void FitScreen()
        {
            if (!isRootCanvas) return;
            var rt = (RectTransform)transform;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.localScale = Vector3.one;
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, rt.position.z);
        }

        internal static void FitRootCanvases()
        {
            for (int i = 0, n = EngineLoop.behaviours.Count; i < n; i++)
                if (EngineLoop.behaviours[i] is Canvas c && c.live) c.FitScreen();
        }

        /// <summary>
        /// Drawn root canvases, bottom to top: camera canvases by camera depth, then overlay canvases; then sortingOrder.
        /// </summary>
        internal static List<Canvas> Drawn()
        {
            return EngineLoop.behaviours.OfType<Canvas>()
                .Where(c => c.live && c.isRootCanvas && (c.IsOverlay || c.worldCamera.isActiveAndEnabled))
                .OrderBy(c => c.IsOverlay ? 1 : 0).ThenBy(c => c.IsOverlay ? 0f : c.worldCamera.depth).ThenBy(c => c.sortingOrder)
                .ToList();
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    /// <summary>
    /// The alpha a Graphic's CrossFadeAlpha sets, over time.
    /// </summary>
    public sealed class CanvasRenderer
    {
        float from = 1f, to = 1f, duration;
        double start;

        public float GetAlpha()
        {
            float t = duration <= 0f ? 1f : (float)((Time.timeD - start) / duration);
            return Mathf.Lerp(from, to, t);
        }

        public void SetAlpha(float alpha) { CrossFade(alpha, 0f); }

        internal void CrossFade(float alpha, float time)
        {
            from = GetAlpha();
            to = alpha;
            duration = time;
            start = Time.timeD;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float depth;
    }
}
