/*
 * Declares a UI screen contract covering setup, button clicks, animation-finished hooks and button
 * disabling.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlnoTroUI {
	public interface IGUIScreen {
		
		void Init();
		void OnButtonClicked(Button buttonClicked);
		void OnEntryAnimationFinished();
		void OnExitAnimationFinished();
		void DisableAllButtons(bool isDisable);
		void DisableButton(Button buttonToDisable, bool isDisable);
	}

}
