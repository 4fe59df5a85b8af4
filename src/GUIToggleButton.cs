/// <summary>
/// A GUI item that steps through its states on each tap, then tells its manager.
/// </summary>
public class GUIToggleButton : GUIItem {

	public enum State {
		NORMAL,
		SELECTED
	}

	public int miCurrentSelectionIndex;

	protected override void OnTapped ()
	{
		onNextButton (true);
	}

	public void onNextButton (bool notify)
	{
		SwichToState ((State)((miCurrentSelectionIndex + 1) % 2), notify);
	}

	public void SwichToState (State state, bool notify = false)
	{
		miCurrentSelectionIndex = (int)state;
		if (notify) {
			NotifyManager ();
		}
	}
}
