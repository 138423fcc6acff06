/*
 * Holds an event block's header and its list of event stamps. Each stamp is a time offset and a
 * state value that DeltaFile takes from the stamp's bit fields.
 */
using System;

namespace Valmebex.Logger.DeltaSeries.Additions
{
    using System.Collections.Generic;
    using Valmebex.Logger.DeltaSeries.Commands;

    public class EventStamp
    {
        public EventStamp(TimeSpan a_time, int a_eventState)
        {
            this.Time = a_time;
            this.EventState = a_eventState;
        }

        public TimeSpan Time { get; private set; }
        public int EventState { get; private set; }

    }

	public class DeltaEventBlock : DeltaBlock
	{
		public DeltaEventBlock(DeltaBlockHeader a_blockHeader)
			: base(a_blockHeader)
		{
			this.EventStamps = new List<EventStamp>();
		}

		public EventBlockHeader Header
		{
			get
			{
				return (EventBlockHeader)this.m_blockHeader;
			}
		}

		public List<EventStamp> EventStamps { get; private set; }
	}
}
