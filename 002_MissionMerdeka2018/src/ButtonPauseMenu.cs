using UnityEngine;

public class ButtonPauseMenu : MonoBehaviour {

   /// <summary>
   /// Opens the pause menu only while the game state is Started.
   /// </summary>
   public void ShowMenu()
   {
		// Only pause the game if it's properly started and we're not yet failed

		if(Singleton<GameManager>.instance.gameState != GameState.Started)
			return;

		Singleton<GameUIManager>.instance.pauseMenu.Show();
   }
}
