/// <summary>
/// Fade options; FadeInAndOut (3) equals FadeInOnly (1) plus FadeOutOnly (2).
/// </summary>
public enum eFadeConditions
{ 
	NoFade = 0,
	FadeInOnly = 1,
	FadeOutOnly = 2,
	FadeInAndOut = 3
}
