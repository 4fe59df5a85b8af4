/*
 * Drives the AR screen's buttons from the add-ons of the current media response. OnMediaShow shows
 * or hides each button by what those add-ons hold, and hiding media also destroys any open panel.
 * Taps arrive through OnSelectedEvent by item name. A like goes to the controller and updates the
 * shown count in its callback. The other add-ons each open a panel, and openPanel keeps one at a
 * time.
 */
using UnityEngine;
using AlnoTro;

namespace DranoLia.GUI{
	/// <summary>
	/// The AR screen's items: the close button and the add-ons that the shown media allows (likes,
	/// comments, share asset, share experience, survey). Each add-on panel comes from GUIPrefabMapper
	/// and is destroyed from its close callback.
	/// </summary>
	public class AppArSCreenHandler : GUIItemsManager {

		public GameObject closeButton;
		public GameObject LikeBT;
		public GUIText likeCountText;
		public GameObject CommentBT;
		public GameObject ShareAssetBT;
		public GameObject ShareExpBT;
		public GameObject SurveyBT;

		/// <summary>
		/// The one add-on panel now open; OpenPanel, ClosePanel and OnMediaShow(false) destroy it.
		/// </summary>
		GameObject openPanel;

		void Start () {
			Init ();
			// Starts with every button hidden until OnMediaShow(true) is called.
			OnMediaShow (false);
		}

		AddOnsData CurrentAddOns ()
		{
			// Null when the controller has no current media response, which OnMediaShow treats as
			// no add-ons.
			AbstractMediaResponse media = ApplicationManager.Instance.arAppControler.GetCurrentMediaResponse ();
			return media == null ? null : media.mediaData.DataAddOns;
		}

		public void OnMediaShow (bool isMedia)
		{
			AddOnsData addOns = isMedia ? CurrentAddOns () : null;
			closeButton.SetActive (isMedia);
			// A negative like count hides the like button, while zero still shows it.
			LikeBT.SetActive (addOns != null && addOns.NoOfLikes >= 0);
			CommentBT.SetActive (addOns != null && addOns.CommentsData != null);
			ShareAssetBT.SetActive (addOns != null && addOns.IsShareAssets);
			ShareExpBT.SetActive (addOns != null && addOns.IsShareExperence);
			SurveyBT.SetActive (addOns != null && addOns.SurveyQuestionData != null);
			if (addOns != null) {
				likeCountText.text = addOns.NoOfLikes.ToString ();
			}
			if (!isMedia) {
				Destroy (openPanel);
			}
		}

		public void CloseTextMediaObjects ()
		{
			ApplicationManager.Instance.arAppControler.GoBack ();
		}

		public override void OnSelectedEvent (GUIItem item)
		{
			// Matches on the GameObject's name, so items named otherwise do nothing.
			switch (item.name) {
			case "CloseBT":
				ApplicationManager.Instance.arAppControler.GoBack ();
				break;
			case "LikeBT":
				AddOnsData addOns = CurrentAddOns ();
				// Asks for the opposite of the current state, and the stored flag and count change
				// only when the callback runs: 5 likes, not yet liked, becomes liked with 6.
				bool isLike = !addOns.IsUserLiked;
				ApplicationManager.Instance.arAppControler.DoLike (addOns.NoOfLikes, () => {
					addOns.IsUserLiked = isLike;
					addOns.NoOfLikes += isLike ? 1 : -1;
					likeCountText.text = addOns.NoOfLikes.ToString ();
				}, isLike);
				break;
			case "CommentBT":
				OpenPanel (GUIPrefabMapper.Instance.CommentSubScreenObjPrefab).GetComponent<CommentSubScreenGUIHandler> ().closeScreenCallBack = ClosePanel;
				break;
			case "ShareAssetBT":
				OpenPanel (GUIPrefabMapper.Instance.ShareAssetsObjPrefab).GetComponent<ShareAssetsSubScreenGUIHandler> ().CloseScreenCallBack = ClosePanel;
				break;
			case "ShareExpBT":
				OpenPanel (GUIPrefabMapper.Instance.ShareExperenceObjPrefab).GetComponent<ShareExperenceSubScreenHandler> ().closeScreenCallBack = ClosePanel;
				break;
			case "SurveyBT":
				OpenPanel (GUIPrefabMapper.Instance.SurveySubScreenPrefab).GetComponent<SurveySubScreenGUIHandler> ().CloseScreenCallBack = ClosePanel;
				break;
			}
		}

		GameObject OpenPanel (GameObject prefab)
		{
			Destroy (openPanel);
			openPanel = Instantiate (prefab) as GameObject;
			return openPanel;
		}

		void ClosePanel ()
		{
			Destroy (openPanel);
		}
	}
}
