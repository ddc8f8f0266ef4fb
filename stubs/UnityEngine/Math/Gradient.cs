// Stand-in for Unity's Gradient with its color and alpha keys: Evaluate blends the keys around the asked time.
using System;

namespace UnityEngine
{
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            _colorKeys = Sorted(colorKeys, k => k.time);
            _alphaKeys = Sorted(alphaKeys, k => k.time);
        }

        public Color Evaluate(float time)
        {
            var c = Blend(_colorKeys, time, k => k.time, k => k.color, Color.white, Color.LerpUnclamped);
            c.a = Blend(_alphaKeys, time, k => k.time, k => k.alpha, 1f, (a, b, t) => a + (b - a) * t);
            return c;
        }

        private static T[] Sorted<T>(T[] keys, Func<T, float> time)
        {
            var copy = (T[])(keys ?? Array.Empty<T>()).Clone();
            Array.Sort(copy, (a, b) => time(a).CompareTo(time(b)));
            return copy;
        }

        private static TV Blend<TK, TV>(TK[] keys, float time, Func<TK, float> keyTime, Func<TK, TV> keyValue, TV empty, Func<TV, TV, float, TV> lerp)
        {
            if (keys.Length == 0)
            {
                return empty;
            }
            if (time <= keyTime(keys[0]))
            {
                return keyValue(keys[0]);
            }
            for (var i = 1; i < keys.Length; i++)
            {
                if (time <= keyTime(keys[i]))
                {
                    var t0 = keyTime(keys[i - 1]);
                    var span = keyTime(keys[i]) - t0;
                    var t = span > 0f ? (time - t0) / span : 1f;
                    return lerp(keyValue(keys[i - 1]), keyValue(keys[i]), t);
                }
            }
            return keyValue(keys[keys.Length - 1]);
        }
    }
}
