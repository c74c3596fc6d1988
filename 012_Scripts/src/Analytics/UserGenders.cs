namespace Analytics
{
	/// <summary>The user's gender as the game asks it; AnalyticsAPI.SetUserGender passes it on to the analytics.</summary>
	public enum UserGenders
	{
		Male,
		Female,
		Other,
	}
}
