using System.Collections.Generic;
using Valmebex.GPRSInternationalisation.Properties;

namespace Valmebex.GPRSInternationalisation
{
	/// <summary>
	/// Frequency band the GPRS Modem uses
	/// </summary>
	public class FrequencyBand
	{
		/// <summary>
		/// Enum representing the frequencies available
		/// </summary>
		public enum FrequencyBandEnum
		{
			/// <summary>
			/// The declaration order fixes each member's integer value, 0 to 3, which the int
			/// constructor relies on, so reordering or inserting members changes what a stored
			/// number means.
			/// </summary>
			Band900_1800,
			Band900_1900,
			Band850_1800,
			Band850_1900
		}

		/// <summary>
		/// Currently selected frequency band
		/// </summary>
		public FrequencyBandEnum SelectedFrequency { get; set; }

		/// <summary>
		/// Title
		/// </summary>
		public string Title { get { return Description(); } }

		/// <summary>
		/// Descrption/display text of frequency
		/// </summary>
		/// <returns>Descrption</returns>
		private string Description()
		{
			switch (this.SelectedFrequency)
			{
				case FrequencyBandEnum.Band900_1800:
					return Resources.sr900_1800MHz;
				case FrequencyBandEnum.Band900_1900:
					return Resources.sr900_1900MHz;
				case FrequencyBandEnum.Band850_1800:
					return Resources.sr850_1800MHz;
				case FrequencyBandEnum.Band850_1900:
					return Resources.sr850_1900MHz;
				default :
					// Reached only for an integer that matches no member, which the int
					// constructor can produce; such a band shows as an empty title.
					return "";
			}
		}

		/// <summary>
		/// Default Constructor
		/// </summary>
		public FrequencyBand()
		{
			// Band900_1800 is the default, matching the enum's zero value.
			this.SelectedFrequency = FrequencyBandEnum.Band900_1800;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="frequencyBandEnum"></param>
		public FrequencyBand(FrequencyBandEnum frequencyBandEnum)
		{
			this.SelectedFrequency = frequencyBandEnum;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="frequencyBand">Int repsentation of the enum</param>
		public FrequencyBand(int frequencyBand)
		{
			// The cast does no range check, so an int of 7 gives an undefined band whose Title is
			// empty.
			this.SelectedFrequency = (FrequencyBandEnum)frequencyBand;
		}

		/// <summary>
		/// Creates a list of all the available bands
		/// </summary>
		/// <returns>List of all possible bands</returns>
		public static List<FrequencyBand> GetBandList()
		{
			// Order matches the enum, so each entry's list position equals its integer value.
			return new List<FrequencyBand>()
				{
					new FrequencyBand(FrequencyBandEnum.Band900_1800),
					new FrequencyBand(FrequencyBandEnum.Band900_1900),
					new FrequencyBand(FrequencyBandEnum.Band850_1800),
					new FrequencyBand(FrequencyBandEnum.Band850_1900)
				};
		}		

		/// <summary>
		/// String representation
		/// </summary>
		/// <returns>Descrption</returns>
		public override string ToString()
		{
			return Description();
		}

		/// <summary>
		/// Equals functionality
		/// </summary>
		/// <param name="obj">object to compare</param>
		/// <returns>if both are equal</returns>
		public override bool Equals(object obj)
		{
			if (obj is FrequencyBand)
			{
				// Bands compare equal by selected frequency, so separate instances such as those
				// from GetBandList match a loaded setting.
				return this.SelectedFrequency == (obj as FrequencyBand).SelectedFrequency;
			}
			return base.Equals(obj);
		}

		/// <summary>
		/// Required to remove warning of:
		/// overridden Object.Equals(object o) but does not override Object.GetHashCode()
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// Hashes by selected frequency, as Equals compares, so equal bands hash alike.
			return this.SelectedFrequency.GetHashCode();
		}
	}
}
