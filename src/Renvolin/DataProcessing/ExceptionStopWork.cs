using System;
namespace Renvolin.DataProcessing
{
    /// <summary>
    /// Used to stop work immediately
    /// </summary>
    class ExceptionStopWork : Exception
    {
        /// <summary>
        /// Declared as a new field, so it hides Exception.Message only when accessed through this
        /// type.
        /// </summary>
        public string Message = "A thread has request to stop the work";
    }
}
