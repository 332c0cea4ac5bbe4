/// <summary>
/// Serializable seasons, with YEARLY as the zero default before SUMMER and WINTER.
/// </summary>
[System.Serializable]
public enum Seasons
{
	YEARLY, //[0]
	SUMMER, //[1]
	WINTER, //[2]
}
