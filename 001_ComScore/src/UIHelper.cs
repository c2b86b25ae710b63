using UnityEngine;
using UnityEngine.UI;

public static class UIHelper
{
    /// <summary>
    /// Whether a pointer at the centre of the object would hit it (or one of its children) on the
    /// canvas: the topmost raycast-target graphic there, the last in hierarchy order, decides.
    /// </summary>
    public static bool IsRaycastHitGameObject(GameObject target, Canvas canvas)
    {
        Vector3 point = target.transform.position;
        Graphic topGraphic = null;

        foreach (Graphic graphic in canvas.GetComponentsInChildren<Graphic>())
        {
            RectTransform rectTransform = graphic.rectTransform;
            if (!graphic.raycastTarget || rectTransform == null)
            {
                continue;
            }

            if (rectTransform.rect.Contains(rectTransform.InverseTransformPoint(point)))
            {
                topGraphic = graphic;
            }
        }

        return topGraphic != null && topGraphic.transform.IsChildOf(target.transform);
    }
}
