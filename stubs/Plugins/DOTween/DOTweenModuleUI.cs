// Stand-in for DOTween's UI module: fades and colours on Graphic/CanvasGroup and the typewriter DOText on Text.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            Tweener t = DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            Tweener t = DOTween.To(() => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        /// <summary>Types <paramref name="endValue"/> over the text it replaces; speed-based, the duration is characters per second.
        /// With rich text, tags are written whole and take no time.</summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
        {
            // DOTween's DOText also takes a scramble mode and scramble characters; this stub has
            // no scramble options and always types plain characters.
            string end = endValue ?? "";
            Tweener t = DOTween.Add(new TweenerCore<string>(() => target.text, s => target.text = s, end, duration,
                (start, full, p) => Typed(start ?? "", full, p, richTextEnabled)) { distance = (start, full) => VisibleLength(full, richTextEnabled) });
            t.target = target;
            return t;
        }

        static int VisibleLength(string s, bool rich)
        {
            int n = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (rich && s[i] == '<' && s.IndexOf('>', i) > i) { i = s.IndexOf('>', i); continue; }
                n++;
            }
            return n;
        }

        static string Typed(string start, string full, float p, bool rich)
        {
            int total = VisibleLength(full, rich);
            int shown = Mathf.Clamp(Mathf.RoundToInt(total * p), 0, total);
            if (shown >= total) return full;
            StringBuilder sb = new StringBuilder();
            int n = 0;
            for (int i = 0; i < full.Length && n < shown; i++)
            {
                if (rich && full[i] == '<' && full.IndexOf('>', i) > i)
                {
                    int close = full.IndexOf('>', i);
                    sb.Append(full, i, close - i + 1);
                    i = close;
                    continue;
                }
                sb.Append(full[i]);
                n++;
            }
            if (start.Length > shown) sb.Append(start, shown, start.Length - shown);
            return sb.ToString();
        }
    }
}
