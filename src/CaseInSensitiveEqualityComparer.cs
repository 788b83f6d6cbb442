using System;

namespace WordTree
{
    /// <summary>
    /// Compares words ignoring case, so "Der" and "der" are the same word in the tree and in the
    /// Register.
    /// </summary>
    public class CaseInSensitiveEqualityComparer
    {
        public static bool EqualsStatic(String x, String y)
        {
            return String.Equals(x, y, StringComparison.OrdinalIgnoreCase);
        }
    }
}
