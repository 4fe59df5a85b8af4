/// <summary>
/// Server target options; None is 0 and named environments use 1 to 4.
/// </summary>
public enum eServerType
{ 
	None = 0,
	live = 1,
	testing = 2,
	dev = 3,
	staging = 4
}
