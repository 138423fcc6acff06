/*
 * Totaliser command "TOT<n>" with eight fields in a fixed order: current value, fractional part
 * and TCALA for A, then the same three for B, then the units for A and B. Each accessor casts the
 * field at its index, so the order of Fields.Add in the constructor must match.
 */
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Totaliser

	public class Totaliser : NumberedCommand
	{
		public FieldLong CurrentValueA
		{
			get
			{
				return (FieldLong)Fields[0];
			}
		}

		public FieldFloat FractionalA
		{
			get
			{
				return (FieldFloat)Fields[1];
			}
		}
		
		public FieldFloat TCALA
		{
			get
			{
				return (FieldFloat)Fields[2];
			}
		}


		public FieldLong CurrentValueB
		{
			get
			{
				return (FieldLong)Fields[3];
			}
		}

		public FieldFloat FractionalB
		{
			get
			{
				return (FieldFloat)Fields[4];
			}
		}
		
		public FieldFloat TCALB
		{
			get
			{
				return (FieldFloat)Fields[5];
			}
		}

		public FieldTotaliserUnits VolumeUnitsA
		{
			get
			{
				return (FieldTotaliserUnits)Fields[6];
			}
		}

		public FieldTotaliserUnits VolumeUnitsB
		{
			get
			{
				return (FieldTotaliserUnits)Fields[7];
			}
		}

		/// <summary>
		/// Fields start at zero. The number goes into the prefix through NumberedCommand, and this
		/// number argument is how TryParse builds its copy.
		/// </summary>
		public Totaliser (int intNumber)
			: base("TOT",  intNumber)
		{
			Fields.Add(new FieldLong(0));
			Fields.Add(new FieldFloat(0));
			Fields.Add(new FieldFloat(0));
			Fields.Add(new FieldLong(0));
			Fields.Add(new FieldFloat(0));
			Fields.Add(new FieldFloat(0));
			Fields.Add(new FieldTotaliserUnits(0));
			Fields.Add(new FieldTotaliserUnits(0));
		}
	}

	#endregion
}
