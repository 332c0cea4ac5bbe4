/// <summary>
/// Serializable plumage states for a bird, with NORMAL as the zero default.
/// </summary>
[System.Serializable]
public enum FeatherStates
{
	NORMAL, //[0]
	SUMMER, //[1]
	WINTER, //[2]
	ECLIPSE, //[3]
	MOLTING, //[4]
}
