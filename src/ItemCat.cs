/// <summary>
/// Item categories FEED, ITEM and SCENERY valued 1 to 3, with COUNT_NUM_ITEMCAT equal to 4.
/// </summary>
[System.Serializable]
public enum ItemCat
{
	DEBUG_ITEMCAT,
	FEED, //[1]
	ITEM, //[2]
	SCENERY, //[3]
	COUNT_NUM_ITEMCAT,
}
