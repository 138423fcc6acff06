/*
 * Control-output trigger command "TRO<n>" with an immediate flag, a time-of-day flag and a trigger
 * time shown as a short time, each read through an accessor by field index.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Trigger Control Output

	public class TriggerControlOutput : NumberedCommand
	{
		public FieldFlag ImmediateFlag
		{
			get
			{
				return (FieldFlag)Fields[0];
			}
		}

		public FieldFlag TimeOfDayFlag
		{
			get
			{
				return (FieldFlag)Fields[1];
			}
		}

		public FieldDateTime TimeToTrigger
		{
			get
			{
				return (FieldDateTime)Fields[2];
			}
		}

		public TriggerControlOutput(int controlOutputNumber)
			:base("TRO", controlOutputNumber)
		{
			Fields.Add(new FieldFlag());
			Fields.Add(new FieldFlag());
			Fields.Add(new FieldDateTime(FieldDateTime.DisplayType.ShortTime));
		}
	}

	#endregion
}
