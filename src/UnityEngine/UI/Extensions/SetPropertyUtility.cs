/*
 * Provides change-detecting setters. Each one writes through its ref parameter and returns true
 * only when the new value differs from the current one; otherwise it leaves the value untouched
 * and returns false.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    static internal class SetPropertyUtility
    {
        public static bool SetColor(ref Color currentValue, Color newValue)
        {
            // Channels are compared exactly, so even a tiny float difference counts as a change.
            if (currentValue.r == newValue.r && currentValue.g == newValue.g && currentValue.b == newValue.b && currentValue.a == newValue.a)
                return false;

            currentValue = newValue;
            return true;
        }

        public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
        {
            if (currentValue.Equals(newValue))
                return false;

            currentValue = newValue;
            return true;
        }

        public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
        {
            // Two nulls count as equal, and a null current value with a non-null new one always
            // counts as a change.
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue)))
                return false;

            currentValue = newValue;
            return true;
        }
    }
}
