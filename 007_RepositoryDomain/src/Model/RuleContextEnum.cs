namespace Repository.Domain.Model
{
	public enum RuleContextEnum
	{
		/// <summary>
		/// BothGarvovexSenseAndGARVORA is 0 and therefore the default context.
		/// </summary>
		BothGarvovexSenseAndGARVORA,
		GarvovexSenseOnly,
		GARVORAOnly
	}
}
