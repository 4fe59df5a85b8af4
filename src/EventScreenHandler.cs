using UnityEngine.UI;

/// <summary>
/// The uGUI half of the event description screen: its buttons reach buttonClickCallBack, and Share
/// and Recommend open their panels, which close through their CloseCallBack.
/// </summary>
public class EventScreenHandler : AlnoTroUI.GUIScreen {

	public IsShareScreenHandler shareScreen;
	public IsRecommendableScreenhandler recommendScreen;

	void Start ()
	{
		Init ();
		shareScreen.CloseCallBack = () => shareScreen.gameObject.SetActive (false);
		recommendScreen.CloseCallBack = () => recommendScreen.gameObject.SetActive (false);
	}

	public override void OnButtonClicked (Button buttonClicked)
	{
		base.OnButtonClicked (buttonClicked);
		if (buttonClicked.name == "Share_Button") {
			shareScreen.gameObject.SetActive (true);
		} else if (buttonClicked.name == "Recommend_Button") {
			recommendScreen.gameObject.SetActive (true);
		}
	}
}
