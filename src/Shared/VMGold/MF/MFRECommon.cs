using System;

namespace Bralerio.Shared.VMGold.MF
{
	/// <summary>
	/// The mutual fund reports whose data access the factory hands out.
	/// </summary>
	public enum MFRECommon
	{
		AMSnapShot,
		DividendHisotory,
		_Process
	}
}

namespace Bralerio.Shared.VMGold.MF.Common
{
	// Named in the report classes' using directives; it holds no type yet.
}
