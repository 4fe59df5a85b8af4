/// <summary>
/// A GUI item that can be disabled; a disabled button takes no taps.
/// </summary>
public class GUIItemButton : GUIItem {

	public void setDisabled (bool isDisabled)
	{
		enabled = !isDisabled;
	}
}
