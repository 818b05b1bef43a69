namespace PelsaLio.ULWP
{
	/// <summary>
	/// Names for the MotionEvent action codes that the camera reads.
	/// </summary>
	public enum MotionAction
	{
		Down = MotionEvents.MotionEvent.ACTION_DOWN,
		Move = MotionEvents.MotionEvent.ACTION_MOVE
	}
}
