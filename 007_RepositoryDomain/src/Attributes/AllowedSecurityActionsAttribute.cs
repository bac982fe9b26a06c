/*
 * Class attribute that stores a caller-supplied long bit mask of allowed security actions, read
 * back unchanged through Flags.
 */
using System;

namespace Repository.Domain.Attributes
{
	[AttributeUsage( AttributeTargets.Class )]
    public sealed class AllowedSecurityActionsAttribute : Attribute
	{
		public long Flags { get; }

		public AllowedSecurityActionsAttribute( long flags )
		{
			Flags = flags;
		}
	}
}
