namespace Repository.Domain.Model
{
	public enum RuleContextEnum
	{
		/// <summary>
		/// BothGarvovexSenseAndGARVORA is 0 and therefore the default context.
		/// </summary>
		BothGarvovexSenseAndGARVORA,
		GarvovexSenseOnly,
		GARVORAOnly,

		// The contexts the environment names, on the rule context bits they select.
		AppAccess = GarvovexSenseOnly,
		Hub = GarvovexSenseOnly,
		CentralNode = GarvovexSenseOnly,
		ManagementAccess = GARVORAOnly,
		Garvora = GARVORAOnly,
		Sync = BothGarvovexSenseAndGARVORA,
		Unknown = BothGarvovexSenseAndGARVORA
    }
}
