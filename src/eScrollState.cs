/// <summary>
/// Scroll states numbered 0 to 4, from Scorll_Selected to Scorll_Settled.
/// </summary>
public enum eScrollState
{ 
	Scorll_Selected = 0,
	Scorll_Moved = 1,
	Scorll_Thrown = 2,
	Scorll_HitBound = 3,
	Scorll_Settled = 4
}
