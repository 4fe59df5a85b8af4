/// <summary>
/// States in order Enter, Settled, Exiting, ExitComplete, numbered 0 to 3.
/// </summary>
public enum eGUI_ITEMS_MANAGER_STATE
{ 
	Enter = 0,
	Settled = 1,
	Exiting = 2,
	ExitComplete = 3
}
