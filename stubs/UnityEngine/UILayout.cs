// Stand-in for Unity UI's auto layout (plain): a VerticalLayoutGroup puts its active children's rects one under another from
// the top of its rect, and a ContentSizeFitter beside it with a PreferredSize vertical fit gives the rect the height they take.
// The group lays out at the end of every frame, as the canvas's layout pass does before drawing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayoutGroup : UIBehaviour
    {
        void LateUpdate()
        {
            var rect = transform as RectTransform;
            if (rect == null) return;
            float height = 0f;
            for (int i = 0; i < transform.childCount; i++)
                if (transform.GetChild(i) is RectTransform row && row.gameObject.activeSelf) height += row.rect.height;
            ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize) rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

            // Only the vertical place is set: a row's horizontal place stays where the scene (or a tween) puts it.
            float top = rect.rect.yMax;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (!(transform.GetChild(i) is RectTransform row) || !row.gameObject.activeSelf) continue;
                Vector3 p = row.localPosition;
                p.y = top - row.rect.yMax;
                row.localPosition = p;
                top -= row.rect.height;
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        [field: SerializeField] public FitMode verticalFit { get; set; }
    }
}
