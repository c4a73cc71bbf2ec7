// Stand-in for the CameraTransitions package's easing functions (EaseType, EaseMode, Easing), with the types the game uses.
namespace CameraTransitions
{
    public enum EaseType { Linear, Quad }

    public enum EaseMode { In, Out, InOut }

    public static class Easing
    {
        /// <summary>Value between from and to at t (0..1). Out and InOut are built from the In curve.</summary>
        public static float Ease(EaseType type, EaseMode mode, float from, float to, float t)
        {
            t = t < 0 ? 0 : (t > 1 ? 1 : t);
            double k;
            if (mode == EaseMode.In)
                k = In(type, t);
            else if (mode == EaseMode.Out)
                k = 1 - In(type, 1 - t);
            else
                k = t < 0.5 ? In(type, 2 * t) / 2 : 1 - In(type, 2 - 2 * t) / 2;
            return from + (to - from) * (float)k;
        }

        static double In(EaseType type, double t)
        {
            return type == EaseType.Quad ? t * t : t;
        }
    }
}
