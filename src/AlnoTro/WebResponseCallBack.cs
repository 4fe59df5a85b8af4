/*
 * Defines a callback delegate that receives a Unity WWW response object.
 */
using UnityEngine;

namespace AlnoTro {
	public delegate void WebResponseCallBack(WWW wwwResponse);
}
