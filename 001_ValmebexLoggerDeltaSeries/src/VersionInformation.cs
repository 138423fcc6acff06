/*
 * Optional version bounds, each applied only when its Has flag is set.
 */
using System;

namespace Valmebex.Logger.DeltaSeries
{
    public class VersionInformation
    {
        public Version MinVersion = null;
        public Version MaxVersion = null;
        public bool HasMax = false;
        public bool HasMin = false;
    }
}
