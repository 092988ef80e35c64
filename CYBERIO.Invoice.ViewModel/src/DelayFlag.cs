using System;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 延遲旗標
    /// </summary>
    public static class DelayFlag
    {
        /// <summary>
        /// The delay lock object
        /// </summary>
        public static object DelayLockObject = new object();

        /// <summary>
        /// The flag
        /// </summary>
        public static volatile bool Flag = true;

        /// <summary>
        /// The delay sec
        /// </summary>
        private static int delaySec = 500;

        /// <summary>
        /// Starts the delay.
        /// 啟動延遲
        /// </summary>
        public static async void StartDelay()
        {
            // Flag stays false for 500 ms after each call; overlapping calls can reset it early,
            // because each one sets it back to true at its own end.
            Flag = false;
            await Task.Delay(delaySec);
            Flag = true;
        }
    }
}
