/// <summary>
/// Bird actions from Idle to Landing valued 1 to 8, with COUNT_NUM_ACTIONS equal to 9.
/// </summary>
[System.Serializable]
public enum InventoryAction
{
	DEBUG_ACTION,
	Idle, //[1]
	Walk, //[2]
	Run, //[3]
	Eat, //[4]
	Turn, //[5]
	Fly, //[6]
	Glide, //[7]
	Landing, //[8]
	COUNT_NUM_ACTIONS,
}
