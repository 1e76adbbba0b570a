/*
 * Gives the current local date and time from a single callable place.
 */
using System;

namespace GlobaleDefinitionen
{
    public static class DatumsHelper
    {
        public static DateTime Jetzt() => DateTime.Now;
    }
}
