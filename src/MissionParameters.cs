public class MissionParameters
{
	public MissionType MissionType;

	/// <summary>
	/// The count or value the mission asks for.
	/// </summary>
	public int Value;
}
