namespace AnimationOrTween
{
	/// <summary>
	/// When to disable an object.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Don't disable the target.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the target if the tween was played in reverse and finished.
		/// </summary>

		DisableAfterReverse = -1, 

		/// <summary>
		/// Disable the target if the tween finished playing in the forward direction.
		/// </summary>

		DisableAfterForward = 1,
	}
}
