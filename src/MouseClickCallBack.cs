using UnityEngine;

public class MouseClickCallBack : MonoBehaviour
{

		
		public delegate void CallBack (MouseClickCallBack sender);

		public CallBack callBack;

		void Update(){
			// Checked in Update, which runs once per frame, so one click fires once; OnGUI runs
			// several times per frame.
			if (Input.GetMouseButtonDown (0) &&  guiTexture.HitTest(Input.mousePosition)) {
				Debug.Log ("Selected Item  is " + name);
				if (callBack != null)
					callBack (this);
			}
		}
}
