using System;

namespace Vallatec.Skijumper2.Assets.Scripts.Game.Helpers
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type, message and stack trace of the exception and of each inner one.
        /// </summary>
        public static string FormatStackTrace(this Exception ex)
        {
            string text = string.Empty;
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                text += (text.Length > 0 ? "\n--- inner: " : string.Empty) + e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace;
            }
            return text;
        }
    }
}
