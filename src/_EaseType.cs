/// <summary>
/// Easing curves with fixed codes: linear is 0, then easeIn, easeOut and easeInOut blocks at 1–10,
/// 11–20 and 21–30 share one curve order, so easeOutSine = 10 + 5 = 15.
/// </summary>
public enum _EaseType
{ 
	linear = 0,
	easeInQuad = 1,
	easeInCubic = 2,
	easeInQuart = 3,
	easeInQuint = 4,
	easeInSine = 5,
	easeInExpo = 6,
	easeInCirc = 7,
	easeInBounce = 8,
	easeInBack = 9,
	easeInElastic = 10,
	easeOutQuad = 11,
	easeOutCubic = 12,
	easeOutQuart = 13,
	easeOutQuint = 14,
	easeOutSine = 15,
	easeOutExpo = 16,
	easeOutCirc = 17,
	easeOutBounce = 18,
	easeOutBack = 19,
	easeOutElastic = 20,
	easeInOutQuad = 21,
	easeInOutCubic = 22,
	easeInOutQuart = 23,
	easeInOutQuint = 24,
	easeInOutSine = 25,
	easeInOutExpo = 26,
	easeInOutCirc = 27,
	easeInOutBounce = 28,
	easeInOutBack = 29,
	easeInOutElastic = 30
}
