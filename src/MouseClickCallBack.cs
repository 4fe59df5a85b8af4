using UnityEngine;

public class MouseClickCallBack : MonoBehaviour
{

		
		public delegate void CallBack (MouseClickCallBack sender);

		public CallBack callBack;

		void OnGUI(){
			// Checked in OnGUI, so it can fire more than once per frame, since OnGUI runs several
			// times per frame.
			if (Input.GetMouseButtonDown (0) &&  guiTexture.HitTest(Input.mousePosition)) {
				Debug.Log ("Selected Item  is " + name);
				if (callBack != null)
					callBack (this);
			}
		}
}
