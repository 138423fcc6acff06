/*
 * Base for commands whose prefix is the given prefix followed by the channel index's string form;
 * it keeps that index and a settable version-information slot.
 */
namespace Valmebex.Logger.DeltaSeries.Commands
{
    public abstract class ChannelIndexCommand : DeltaCommand, IVersionLimited
    {
        public ChannelIndex ChannelIndex
        {
            get;
            private set;
        }
        public ChannelIndexCommand(string strCommandPrefix, ChannelIndex channelIndex) : base(strCommandPrefix + channelIndex.ToString(), "#", "d")
        {
            ChannelIndex = channelIndex;
        }

        public VersionInformation VersionInformation
        {
            get;
            set;
        }
    }
}
