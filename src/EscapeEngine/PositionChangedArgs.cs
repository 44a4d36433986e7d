/*
 * Event data for a gameplay object's position change; set only at construction.
 */
using EscapeEngine.Math;

namespace EscapeEngine.EventArgs
{
	public class PositionChangedArgs : System.EventArgs
	{
		public PositionChangedArgs(Vector2i newPosition, Vector2i oldPosition)
		{
			NewPosition = newPosition;
			OldPosition = oldPosition;
		}

		#region Properties

		public Vector2i NewPosition
		{
			get;
			private set;
		}

		public Vector2i OldPosition
		{
			get;
			private set;
		}
		#endregion
	}
}
