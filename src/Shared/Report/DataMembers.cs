using System;
using System.Collections;

namespace Bralerio.Shared.Report
{
	/// <summary>
	/// The data members that a business logic class hands back to the report engine.
	/// </summary>
	public class DataMembers : CollectionBase
	{
		#region public members
		public void Add(DataMember dataMember)
		{
			List.Add(dataMember);
		}

		public DataMember this[int index]
		{
			get { return (DataMember)List[index]; }
		}
		#endregion
	}
}
