/*
 * Builds a vertical list of event buttons and reports which event the user picked. InitWithAssets
 * maps each event name to its data, creates one button per name under this object, stacks the
 * buttons downward from startPosition, and works out the page count for the inherited scrolling. A
 * selection looks up the event by the button's name and hands it to callbackForSelectedEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DranoLia.Utility;
using AlnoTroUI;
using AlnoTro;

namespace DranoLia.GUI{
	/// <summary>
	/// Manipulates the GUI of EventSelection Screen
	/// </summary>
	public class MainMenuScreenGUI : ScrollAndPaging {
			
		public delegate void  EventSelectionCallBack(SearchResponse.EventDataInfo eventData);
		public List<string> nameListMainMenu;
		public GameObject buttonPrefab;
		//StartUp Position of the Event Selector Menu
		public Vector3 startPosition;
		
		//ect Difference Between Cloumns and Rows
		public Vector2 rowColumnPosDifference;
		
		private List<GameObject> buttonList = new List<GameObject>();
		private Dictionary<string, SearchResponse.EventDataInfo> eventDatas = new Dictionary<string, SearchResponse.EventDataInfo>();
		public AssetBundle bundle;
		public static MainMenuScreenGUI Inastnace;
		public EventSelectionCallBack callbackForSelectedEvent;
		
		public void InitWithAssets(List<SearchResponse.EventDataInfo> eventDataInfo1)
		{
			nameListMainMenu.Clear ();
			nameListMainMenu = new List<string> ();
			try {
					foreach (SearchResponse.EventDataInfo eventData in eventDataInfo1) {
							nameListMainMenu.Add (eventData.EventName);
							// Names are dictionary keys, so a repeated event name throws here; the
							// catch then skips building the menu, but scrolling is still set up.
							eventDatas.Add (eventData.EventName, eventData);
					}

					InitialiseMainMenu ();
			} catch (Exception exc) {
					Debug.Log ("Some Problem :" + exc.ToString ());
			}

			Inastnace = this;
			InitScroll ();
		}
		GameObject GetButtonObjectAsChield(string name)
		{
					
				GameObject buttonObject =  Instantiate(buttonPrefab) as GameObject;
				buttonObject.transform.parent = transform;
				buttonObject.name = name;
				SetToScreen(buttonObject);
				GUIItemButton guiItem = buttonObject.GetComponent<GUIItemButton>();
				// Wraps the label at 35 characters per line before it is shown on the button's
				// text.
				TextUtility.SetTextByCharCountLineWise(ref name,35);
				guiItem.GetComponentInChildren<GUIText>().text = name;
				return buttonObject;
				
		}

		void SetToScreen(GameObject buttonObject)
		{
				float elementWiseAspect = 1.3333334f;
				float deviceAspect = Screen.width/(Screen.height *1.0f);
				Vector3 localScaling = buttonObject.transform.localScale;
				// Scales the width by 4:3 over the device aspect; on a 16:9 screen that is
				// 1.333/1.778, so x shrinks to 0.75.
				localScaling.x *= (elementWiseAspect/deviceAspect);
				buttonObject.transform.localScale = localScaling;
				
		}
		
		void InitialiseMainMenu()
		{
				int count = 1;
				foreach(string nameEvent in nameListMainMenu)
				{
			
						GameObject obj = GetButtonObjectAsChield(nameEvent);
						buttonList.Add(obj);
						foreach(GUIText guiTextLoc in obj.GetComponentsInChildren<GUIText>())
						{
								if(guiTextLoc is GUIText)
								{
								}
						}
						count++;
						if(buttonList.Count == 1)
						{
								obj.transform.position = startPosition;
						}
						else
						{
								// Each button sits one row gap below the one before it, at the
								// start x.
								GameObject lastButtonObject = buttonList[buttonList.Count-2];
								Vector3 pos = lastButtonObject.transform.position;
								pos.x = startPosition.x;
								pos.y -= rowColumnPosDifference.y;
								obj.transform.position = pos;
						}
				}
				float lastBtnHeght = buttonList[buttonList.Count - 1].transform.position.y;
				// Counts pages at two per unit of list height. With start y 0.8, a gap of 0.2 and
				// four buttons, the last one is at 0.2, so (0.6*2) rounds up to 2 pages. An empty
				// list throws here, and InitWithAssets catches it.
				int maxPages = (int)Math.Ceiling((startPosition.y - lastBtnHeght)*2);

				_Pages = maxPages;

		}

				public override void OnSelectedEvent (GUIItem item)
				{
						Debug.Log ("Selected Evet = " + item.name);
						if (callbackForSelectedEvent != null)
								callbackForSelectedEvent (eventDatas [item.name]);
						
				}

				public void CloseSubScreen ()
				{
						Destroy (this.gameObject);
						Destroy (cameraObject);
				}

		int GetSelectedItemIndex(string itemName)
		{
			// Returns the index of the last match, or -1 when the name is absent.
			int index = -1;
			for(int i=0;i<nameListMainMenu.Count;i++)
			{
				if(nameListMainMenu[i] == itemName)
				{
					index = i;
				}
			}
			return index; 
		}
		
	}
}
