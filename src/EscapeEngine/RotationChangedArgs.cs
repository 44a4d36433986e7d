/*
 * Event data for a gameplay object's rotation change (degrees); set only at construction.
 */
namespace EscapeEngine.EventArgs
{
	public class RotationChangedArgs : System.EventArgs
	{
		public RotationChangedArgs(int newRotation, int oldRotation)
		{
			NewRotation = newRotation;
			OldRotation = oldRotation;
		}

		#region Properties

		public int NewRotation
		{
			get;
			private set;
		}

		public int OldRotation
		{
			get;
			private set;
		}
		#endregion
	}
}
