using System;
using System.Threading;

namespace Renvolin.Utilities
{
    /// <summary>
    /// Lets one copy of Garterel run at a time: the first copy holds a named mutex for its lifetime.
    /// </summary>
    public static class MutexLock
    {
        private static Mutex garterelMutex;

        public static void CheckForOtherRunningCopiesOfGarterel()
        {
            garterelMutex = new Mutex(true, "Garterel_single_instance", out bool createdNew);
            if (!createdNew)
            {
                System.Windows.Forms.MessageBox.Show("Garterel is already running.", "Garterel");
                Environment.Exit(0);
            }
        }
    }
}
