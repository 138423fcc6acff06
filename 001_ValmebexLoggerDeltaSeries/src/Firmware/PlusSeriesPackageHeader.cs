/*
 * Serializable package info that adds the logger firmware type and a channel count.
 */
using System;
using Valmebex.Utilities;

namespace Valmebex.Logger.DeltaSeries.Firmware
{
    [Serializable]
    public class PlusSeriesPackageHeader : XMLBinaryPackageInfo
    {
        public LoggerFirmwareType LoggerType { get; set; }
        public int ChannelCount { get; set; }
    }
}
