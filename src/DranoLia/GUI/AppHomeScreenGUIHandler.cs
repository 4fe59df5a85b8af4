using System.Collections.Generic;
using UnityEngine;

namespace DranoLia.GUI{
	/// <summary>
	/// The home screen: lists the events of the connect response and opens the chosen one's
	/// description. With exactly one event it is chosen at once.
	/// </summary>
	public class AppHomeScreenGUIHandler : GUIItemsManager {

		public MainMenuScreenGUI mainMenu;

		void Start () {
			Init ();
			mainMenu.callbackForSelectedEvent = OnEventChosen;
			// A response that arrived before this screen was loaded is shown at once.
			if (ApplicationManager.Instance.GetCurrentResponse () != null) {
				OnResponseRecive (ApplicationManager.Instance.GetCurrentResponse ());
			}
		}

		public void OnResponseRecive (SearchResponse.Responses resp)
		{
			List<SearchResponse.EventDataInfo> events = resp.GetAllEvents ();
			mainMenu.InitWithAssets (events);
			if (events.Count == 1) {
				OnEventChosen (events [0]);
			}
		}

		void OnEventChosen (SearchResponse.EventDataInfo eventData)
		{
			ApplicationManager.Instance.OnEventSelected (eventData);
			_screenManager.LoadScreen ("EventDiscriptionScreenHandler");
		}
	}
}
