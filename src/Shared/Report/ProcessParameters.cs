using System;
using System.Collections;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// The parameters of one report call.
	/// </summary>
	public class ProcessParameters : CollectionBase
	{
		#region public members
		public void Add(ProcessParameter parameter)
		{
			List.Add(parameter);
		}

		/// <summary>
		/// Returns the first parameter of the given name, or null when there is none.
		/// </summary>
		public ProcessParameter Item(string name)
		{
			foreach (ProcessParameter parameter in List)
			{
				if (parameter.Name == name)
					return parameter;
			}
			return null;
		}
		#endregion
	}
}
