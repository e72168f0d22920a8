namespace AnimationOrTween
{
	/// <summary>
	/// All tweening functions have such a parameter -- plays tween forward, in reverse, or based on the saved direction flag.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// The values are signed so that they can multiply a tween's play direction.
		/// </summary>
		Reverse = -1, Toggle = 0, Forward = 1,
	}
}
