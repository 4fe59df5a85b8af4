/// <summary>
/// Scroll axis options; ScorllAll (3) equals ScorllVertical (1) plus ScorllHorizontal (2).
/// </summary>
public enum eScrollType
{ 
	ScorllNone = 0,
	ScorllVertical = 1,
	ScorllHorizontal = 2,
	ScorllAll = 3
}
