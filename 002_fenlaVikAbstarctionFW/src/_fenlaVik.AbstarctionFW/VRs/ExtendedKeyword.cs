namespace _fenlaVik.VRs
{
	/// <summary>
	/// Special keywords that are encoded using a system and private codes, 
	/// instead of standard group, element.
	/// </summary>
	public enum ExtendedKeyword
	{
		GDigitalImageFormatAcquired = 24,
		EDigitalImageFormatAcquired = 4131,

		// Other names of the group and element above.
		MinimumStainingInMinutes = GDigitalImageFormatAcquired,
		HykaVersion = EDigitalImageFormatAcquired,
	}
}
