/// <summary>
/// GUI item kinds with fixed codes 0 to 4, starting with Item.
/// </summary>
public enum eGUI_ITEM_TYPE
{ 
	Item = 0,
	Image = 1,
	Text = 2,
	Button = 3,
	AnimatingImage = 4
}
