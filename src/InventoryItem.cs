/// <summary>
/// Nine items valued 1 to 9 after DEBUG_ACTION, with COUNT_NUM_ITEMS equal to 10.
/// </summary>
[System.Serializable]
public enum InventoryItem
{
	DEBUG_ACTION,
	BASKET, //[1]
	BUTTERFLY_NET, //[2]
	SICKLE, //[3]
	TROWEL, //[4]
	POND_WATER, //[5]
	VAT, //[6]
	MICROPHONE, //[7]
	BUSH, //[8]
	ROCK, //[9]
	COUNT_NUM_ITEMS,
}
