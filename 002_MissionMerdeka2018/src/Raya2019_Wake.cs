/*
 * Plays three wake dialogs with waits of 1, 3, 3 and 1 seconds, taking away control UI and input
 * only before the third, and then calls WinGame(true). Control is not restored here.
 */
using System.Collections;
using UnityEngine;

public class Raya2019_Wake : GameEventObject
{
    const string Dialog1 = "Dialog_RayaTest_Wake1";
    const string Dialog2 = "Dialog_RayaTest_Wake2";
    const string Dialog3 = "Dialog_RayaTest_Wake3";

    public override IEnumerator Play()
    {
        yield return new WaitForSeconds(1f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog1));
        yield return new WaitForSeconds(3f);

        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog2));
        yield return new WaitForSeconds(3f);

        // The first two dialogs play while the player can still move; control is removed only from
        // this point on.
        GameEventUtil.ToggleControlUI(false);
        GameEventUtil.TogglePlayerControllability(Singleton<PlayerCharactersManager>.instance.selectedPlayer, false);
        yield return StartCoroutine(GameEventUtil.ShowDialog(this, Dialog3));

        yield return new WaitForSeconds(1f);
        Singleton<GameManager>.instance.WinGame(true);
    }
}
