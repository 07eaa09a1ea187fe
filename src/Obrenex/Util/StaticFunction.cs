using UnityEngine;

namespace Obrenex.Util
{
    public static class StaticFunction
    {
        /// <summary>
        /// Each ease returns start + (end - start) * ease(t), with t going from 0 to 1.
        /// </summary>
        public static float EaseInQuad(float start, float end, float t)
        {
            return (end - start) * t * t + start;
        }

        public static float EaseOutQuint(float start, float end, float t)
        {
            t--;
            return (end - start) * (t * t * t * t * t + 1) + start;
        }

        public static float EaseInOutSine(float start, float end, float t)
        {
            return -(end - start) * 0.5f * (Mathf.Cos(Mathf.PI * t) - 1) + start;
        }

        public static float EaseOutSine(float start, float end, float t)
        {
            return (end - start) * Mathf.Sin(t * Mathf.PI * 0.5f) + start;
        }

        public static float EaseInSine(float start, float end, float t)
        {
            return -(end - start) * Mathf.Cos(t * Mathf.PI * 0.5f) + (end - start) + start;
        }

        /// <summary>
        /// Escapes text for the subject or body of a mailto: link: spaces become %20 and new lines %0A.
        /// </summary>
        public static string EscapeUrlForMail(string text)
        {
            return System.Uri.EscapeDataString(text.Replace("\r\n", "\n"));
        }
    }
}
