// Stand-in for HOTween (Holoville.HOTween), the tween plug-in: moves a Vector3 property of a target to a
// value over the engine's frames, eased; the last frame sets the value exactly.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseInOutSine, EaseOutQuad }

    public class TweenParms
    {
        internal string Property;
        internal Vector3 Value;
        internal EaseType EaseType = EaseType.EaseOutQuad;

        public TweenParms Prop(string property, Vector3 value)
        {
            Property = property;
            Value = value;
            return this;
        }

        public TweenParms Ease(EaseType easeType)
        {
            EaseType = easeType;
            return this;
        }
    }

    public static class HOTween
    {
        private class Tween
        {
            public object Target;
            public PropertyInfo Property;
            public Vector3 From;
            public TweenParms Parms;
            public float Duration, Elapsed;
        }

        private static readonly List<Tween> Tweens = new List<Tween>();

        public static void To(object target, float duration, TweenParms parms)
        {
            // Only a property is looked up here, so naming a field leaves property null and To
            // throws; HOTween itself also tweens public fields, and values other than Vector3.
            var property = target.GetType().GetProperty(parms.Property);
            Tweens.Add(new Tween
            {
                Target = target, Property = property, From = (Vector3) property.GetValue(target), Parms = parms,
                Duration = duration
            });
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in Tweens.ToArray())
            {
                tween.Elapsed += deltaTime;
                var t = tween.Duration <= 0 ? 1f : Math.Min(1f, tween.Elapsed / tween.Duration);
                var to = tween.Parms.Value;
                tween.Property.SetValue(tween.Target, t >= 1f ? to : tween.From + (to - tween.From) * Ease(tween.Parms.EaseType, t));
                if (t >= 1f)
                    Tweens.Remove(tween);
            }
        }

        internal static void Clear()
        {
            Tweens.Clear();
        }

        private static float Ease(EaseType type, float t)
        {
            if (type == EaseType.EaseInOutSine)
                return (float) (1 - Math.Cos(Math.PI * t)) / 2;
            return type == EaseType.Linear ? t : 1 - (1 - t) * (1 - t);
        }
    }
}
