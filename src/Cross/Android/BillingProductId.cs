namespace Cross.Android
{
	/// <summary>
	/// The store products of ProductList.
	/// </summary>
	public enum BillingProductId
	{
		ContinueTicket,
		LifePoint5x,
		Rainbow3x,
		Sword3x,
	}
}
