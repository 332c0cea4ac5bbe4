/// <summary>
/// Serializable horizontal and vertical screen anchor positions, each valued 0 to 2.
/// </summary>
[System.Serializable]
public enum HorizontalPos
{
	Left, //[0]
	Center, //[1]
	Right, //[2]
}

[System.Serializable]
public enum VerticalPos
{
	Top, //[0]
	Middle, //[1]
	Bottom, //[2]
}
