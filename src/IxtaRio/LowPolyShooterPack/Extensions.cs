using System.Collections.Generic;
using System.Linq;

namespace IxtaRio.LowPolyShooterPack
{
    public static class Extensions
    {
        /// <summary>
        /// True when the sequence holds at least one element; null or empty is not filled.
        /// </summary>
        public static bool IsFilled<T>(this IEnumerable<T> enumerable) => enumerable != null && enumerable.Any();
    }
}
