/*
 * Recolors UI when the game mode theme changes. The base class subscribes in Awake and looks up
 * the style whose id is styleId in the new theme. It passes that style to ApplyStyle, which does
 * nothing unless a subclass overrides it. With applyStyleOnStart, the current theme is applied at
 * Start without a transition. GameModeThemeBinder_Graphic tweens the color of a Graphic, or sets
 * it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameModeThemeBinder : MonoBehaviour
{
    public string styleId;

    public bool applyStyleOnStart;

    public float transitionDuration = 0.5f;

    protected virtual void Awake()
    {
        GameModeThemeManager.instance.ThemeChangedEvent += OnGameModeThemeChanged;
    }

    protected virtual void Start()
    {
        if (applyStyleOnStart)
        {
            GameModeThemeStyle style = GetStyle(GameModeThemeManager.instance.currentTheme);

            if (style != null)
            {
                // false means no transition, so the first color shows at once instead of fading
                // in.
                ApplyStyle(style, false);
            }
        }
    }

    protected virtual void OnDestroy()
    {
        if (GameModeThemeManager.instance != null)
        {
            GameModeThemeManager.instance.ThemeChangedEvent -= OnGameModeThemeChanged;
        }
    }

    protected GameModeThemeStyle GetStyle(GameModeTheme theme)
    {
        GameModeThemeStyle style = theme.GetStyle(styleId);

        return style;
    }

    protected virtual void OnGameModeThemeChanged(GameModeTheme theme, bool updateImmediately)
    {
        GameModeThemeStyle style = GetStyle(theme);

        // A theme with no style for styleId leaves the current look as it is.
        if (style != null)
        {
            // The flag is inverted: an immediate update applies the style with no tween.
            ApplyStyle(style, !updateImmediately);
        }
    }

    protected virtual void ApplyStyle(GameModeThemeStyle style, bool useTransition = true)
    {
    }
}

public class GameModeThemeBinder_Graphic : GameModeThemeBinder
{
    public Graphic graphic;

    protected override void Awake()
    {
        base.Awake();

        // When no Graphic is assigned in the inspector, the one on the same object is used.
        if (graphic == null)
        {
            graphic = GetComponent<Graphic>();
        }
    }

    protected override void ApplyStyle(GameModeThemeStyle style, bool useTransition = true)
    {
        base.ApplyStyle(style, useTransition);

        if (useTransition)
        {
            // DOColor tweens from whatever color the graphic has at this moment over
            // transitionDuration.
            graphic.DOColor(style.color, transitionDuration);
        }
        else
        {
            graphic.color = style.color;
        }
    }
}
