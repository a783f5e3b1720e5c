/// <summary>
/// Write-only flags that let callers set an item's notAcquired and unowned state.
/// </summary>
interface AL_I_ItemState {
	bool notAcquired { set;}
	bool unowned { set;}
}
