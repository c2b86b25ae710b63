/*
 * Intro whose step after the dialog is an empty coroutine, so nothing extra happens after the
 * dialog.
 */
using System.Collections;
using UnityEngine;

public class LevelIntro_Sp_4 : LevelIntroEvent
{
    protected override IEnumerator PlayOnDialogFinished()
    {
        yield break;
    }
}
