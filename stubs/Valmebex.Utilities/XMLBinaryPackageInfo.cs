// Stand-in for the maker's Valmebex.Utilities library, which can't be had here: the serializable
// base of a firmware package header and the firmware families.
using System;

namespace Valmebex.Utilities
{
    [Serializable]
    public class XMLBinaryPackageInfo
    {
    }

    public enum LoggerFirmwareType
    {
        Unknown,
        XiLogPlus,
        PrimeLogPlus
    }
}
