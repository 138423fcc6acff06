/*
 * Command whose prefix is a base prefix with a label appended, e.g. "AB" and "X" give "ABX"; the
 * label is also kept on its own.
 */
using Valmebex.Logger.DeltaSeries;
using Valmebex.Logger.DeltaSeries.Fields;

namespace Valmebex.Logger.DeltaSeries.Commands
{
	#region Labelled Command

	public abstract class LabelledCommand : DeltaCommand
	{
		public string Label
		{
			get;
			private set;
		}

		public LabelledCommand(string strCommandPrefix, string strLabel, string strSendPrefix, string strReceivePrefix)
			: base(strCommandPrefix + strLabel, strSendPrefix, strReceivePrefix)
		{
			Label = strLabel;
		}
	}

	#endregion
}
