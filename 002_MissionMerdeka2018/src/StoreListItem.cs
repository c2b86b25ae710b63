/*
 * Base store list entry: a button holding one data object. When selected, its highlight fades in,
 * and on demand it flashes a glow. Initialize stores the data and then calls UpdateContent, which
 * subclasses use to fill in icon and text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public abstract class StoreListItem<T> : Button where T : class
{
    public Image icon;
    public Text textName;
    public Image selectionHighlight;
    public Image glow;
    public AnimationCurve glowFlashCurve;
    public CanvasGroup canvasGroup;

    public float glowFlashDuration = 0.3f;

    private bool _isSelected;
    public bool isSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            _isSelected = value;
            selectionHighlight.gameObject.SetActive(_isSelected);

            // Deselecting only hides the highlight; selecting sets its alpha to 0 first, so the
            // fade always starts from transparent.
            if (_isSelected)
            {
                Color color = selectionHighlight.color;
                color.a = 0;
                selectionHighlight.color = color;
                selectionHighlight.DOFade(1, 0.3f);
            }
        }
    }

    public T data { get; protected set; }

    public virtual void Initialize(T data)
    {
        this.data = data;
        UpdateContent();
    }

    public virtual void UpdateContent()
    {
    }

    public void GlowFlash()
    {
        // Completing a running flash first fires its OnComplete, which hides the glow before it is
        // shown again.
        glow.DOComplete();
        glow.gameObject.SetActive(true);
        Color color = glow.color;
        color.a = 0;
        glow.color = color;
        glow.DOFade(1, glowFlashDuration).SetEase(glowFlashCurve).OnComplete(() => glow.gameObject.SetActive(false));
    }
}
