// Stand-in for the Android phone's dialog windows: an open dialog waits for `answer I` (the I-th button).
namespace CYBERIO.Invoice.Device
{
	public class Dialog
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public string[] Buttons { get; set; }
		public bool HasInput { get; set; }
		public string Input { get; set; }
		/// <summary>The 1-based number of the button pressed (0: closed by the app).</summary>
		public TaskCompletionSource<int> Answer { get; } = new TaskCompletionSource<int>();
	}
}
