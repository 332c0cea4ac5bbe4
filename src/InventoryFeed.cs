[System.Serializable]
public enum InventoryFeed
{
	DEBUG_ACTION,
	BIRD_CAKE,
	BREAD_CRUMB,
	FRUITS,
	NUTS,
	GRAIN,
	WORM,
	INSECT,
	SMALL_FISH,
	/// <summary>
	/// Count marker for the feeds; keep it last.
	/// </summary>
	COUNT_NUM_FEEDS,
}
