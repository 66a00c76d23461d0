using System;

namespace Lokad.Api.Legacy
{
	/// <summary>
	/// <para>
	/// Represents the time steps existing in the backend.
	/// </para>
	/// <para>
	/// There is no reason to add more values to that list
	/// 
	/// This description documents the values supported at a 
	/// 	given time. The actual supported time steps depend of the source backend, 
	/// 	template or customizations.
	/// </para>
	/// </summary>
	[Serializable]
	public enum Period
	{
		/// <summary>
		/// Period is irrelevant
		/// </summary>
		None = 0,

		/// <summary>
		/// 15 minutes period
		/// </summary>
		QuarterHour = 1,

		/// <summary>
		/// 30 minutes period
		/// </summary>
		HalfHour = 2,

		/// <summary>
		/// One hour period
		/// </summary>
		Hour = 3,

		/// <summary>
		/// One day period
		/// </summary>
		Day = 4,
		Week = 5,
		Month = 6,
		Quarter = 7,
		Semester = 8,
		Year = 9,

		// Two more steps and the names the wizard (013 ConfigForm) and the Excel period
		// detection (011 ExcelProblemDetection) use for the steps above.
		BiWeekly = 10,
		SemiMonthly = 11,
		IntraDay = Hour,
		Daily = Day,
		Weekly = Week,
		Monthly = Month,
		HalfYear = Semester,
		Yearly = Year
	}
}
