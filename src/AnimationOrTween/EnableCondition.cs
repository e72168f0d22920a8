/*
 * Three named integer values, 0 to 2, for enable-state handling choices.
 */
namespace AnimationOrTween
{
	
	public enum EnableCondition
	{
		
		DoNothing = 0,
		
		EnableThenPlay = 1,
		
		IgnoreDisabledState = 2,
	}
}
