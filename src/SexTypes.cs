/// <summary>
/// Serializable enum with members C, M and F, valued 0 to 2.
/// </summary>
[System.Serializable]
public enum SexTypes
{
	C, //[0]
	M, //[1]
	F, //[2]
}
