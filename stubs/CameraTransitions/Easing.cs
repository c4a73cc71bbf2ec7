// Stand-in for the CameraTransitions package's easing functions (EaseType, EaseMode, Easing).
using System;

namespace CameraTransitions
{
    public enum EaseType { Linear, Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Back, Bounce }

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
            switch (type)
            {
                case EaseType.Sine: return 1 - Math.Cos(t * Math.PI / 2);
                case EaseType.Quad: return t * t;
                case EaseType.Cubic: return t * t * t;
                case EaseType.Quart: return t * t * t * t;
                case EaseType.Quint: return t * t * t * t * t;
                case EaseType.Expo: return t == 0 ? 0 : Math.Pow(2, 10 * (t - 1));
                case EaseType.Circ: return 1 - Math.Sqrt(1 - t * t);
                case EaseType.Back: return t * t * (2.70158 * t - 1.70158);
                case EaseType.Bounce: return 1 - BounceOut(1 - t);
                default: return t;
            }
        }

        static double BounceOut(double t)
        {
            if (t < 1 / 2.75) return 7.5625 * t * t;
            if (t < 2 / 2.75) { t -= 1.5 / 2.75; return 7.5625 * t * t + 0.75; }
            if (t < 2.5 / 2.75) { t -= 2.25 / 2.75; return 7.5625 * t * t + 0.9375; }
            t -= 2.625 / 2.75;
            return 7.5625 * t * t + 0.984375;
        }
    }
}
