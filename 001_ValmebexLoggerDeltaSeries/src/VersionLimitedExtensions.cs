/*
 * Decides whether a version falls inside an item's optional, inclusive minimum and maximum.
 */
using System;

namespace Valmebex.Logger.DeltaSeries
{
    public static class VersionLimitedExtensions
    {
        public static bool IsSupported(this IVersionLimited item, Version version)
        {
            if (item.VersionInformation == null)
            {
                //if there's no version supported set, then just go with it.
                return true;
            }
            // A bound whose Has flag is false counts as met. Example: with HasMin set and
            // MinVersion 2.0, version 2.0 passes and 1.9 fails.
            return ((item.VersionInformation.HasMax ? version <= item.VersionInformation.MaxVersion : true) &&
                (item.VersionInformation.HasMin ? version >= item.VersionInformation.MinVersion : true));
        }
    }
}
