/// <summary>
/// Alignment options: none is 0, center 1, then up, down, left, right at 2–5.
/// </summary>
public enum eGUIAlignment
{ 
	Align_None = 0,
	Align_Center = 1,
	Align_Up = 2,
	Align_Down = 3,
	Align_Left = 4,
	Align_Right = 5
}
