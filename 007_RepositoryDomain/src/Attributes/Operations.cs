using System;
using System.Diagnostics.CodeAnalysis;

namespace Repository.Domain.Attributes
{
	[Flags]
    [SuppressMessage("Microsoft.Usage", "CA2217:DoNotMarkEnumsWithFlags")]
    public enum Operations
	{
		/// <summary>
		/// The values are bit flags and can be combined.
		/// </summary>
		None = 0,
		Add = 1,
		Update = 2,
		Delete = 4,
		Get = 8,		// Get, Resolve and Read are all synonymous
		GetAll = 16,
		GetCount = 32,
		/// <summary>
		/// All sets the low 16 bits, so it also covers bits not yet named.
		/// </summary>
		All = 65535
	}
}
