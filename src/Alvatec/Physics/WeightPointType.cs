namespace Alvatec.Physics
{
	/// <summary>
	/// What a weight point holds; the weight and balance page groups the points by it.
	/// </summary>
	public enum WeightPointType
	{
		Structure,
		Crew,
		Passengers,
		Cargo,
		Fuel
	}
}
