using System;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// One named value that a report hands to its business logic.
	/// </summary>
	public class ProcessParameter
	{
		#region memmvars
		private string name = null;
		private object parameterValue = null;
		#endregion

		#region constructor
		public ProcessParameter(string name, object value)
		{
			this.name = name;
			this.parameterValue = value;
		}
		#endregion

		#region properties
		/// <summary>
		/// The name under which the data access passes the value on.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		public object Value
		{
			get { return parameterValue; }
		}
		#endregion
	}
}
