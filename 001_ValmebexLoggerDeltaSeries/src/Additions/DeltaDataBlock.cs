/*
 * Holds one data block's decoded float values together with its header and footer, and records
 * whether a footer has been parsed for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valmebex.Logger.DeltaSeries.Commands;

namespace Valmebex.Logger.DeltaSeries.Additions
{
	public class DeltaDataBlock : DeltaBlock
	{
		private List<float> m_values = new List<float>();
		private DataBlockFooter m_blockFooter = new DataBlockFooter();

		public DeltaDataBlock(DataBlockHeader a_blockHeader)
			: base(a_blockHeader)
		{
			this.HasFooter = false;
			// Subscribing here ties HasFooter to this block's own footer object, so it becomes
			// true only after that footer raises Parsed.
			this.m_blockFooter.Parsed += new EventHandler<CommandParsedEventArgs>(m_blockFooter_Parsed);
        }

		void m_blockFooter_Parsed(object sender, CommandParsedEventArgs e)
		{
			this.HasFooter = true;
		}
		
		public bool HasFooter
		{
			get;
			private set;
		}

		/// <summary>
		/// Combines the header's calendar day, the time of day from the header's Time and one
		/// logging interval from TimeIntervalClass.ToTimeSpan, so the result is one interval after
		/// the header time.
		/// </summary>
		public override DateTime StartTime
		{
			get
			{
				DateTime output = new DateTime(this.m_blockHeader.Date.Year, this.m_blockHeader.Date.Month, this.m_blockHeader.Date.Day);
				output = output.Add(((DataBlockHeader)this.m_blockHeader).Time.TimeOfDay);
				output = output.Add(TimeIntervalClass.ToTimeSpan(((DataBlockHeader)this.m_blockHeader).Interval));
				return output;
			}
		}

		public DataBlockHeader Header
		{
			get
			{
				return (DataBlockHeader)this.m_blockHeader;
			}
		}

		public DataBlockFooter Footer
		{
			get
			{
				return this.m_blockFooter;
			}
		}

		public List<float> Values
		{
			get
			{
				return this.m_values;
			}
		}

        public double[] ConvertToDoubles()
        {
            return this.Values.ConvertAll<double>(new Converter<float, double>(DeltaDataBlock.FloatToDouble)).ToArray();
        }

        static double FloatToDouble(float value)
        {
            return value;
        }
	}
}
