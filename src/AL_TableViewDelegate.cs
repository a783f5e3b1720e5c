/// <summary>
/// Data source for a table view: the implementer returns item count, cell size, buffer count and
/// per-index line size, and is told when a cell's GameObject is loaded or erased at an index.
/// </summary>
public interface AL_TableViewDelegate {
	int tableViewMaxItemCount(AL_TableView tableView);
	UnityEngine.Vector2 tableViewCellSize(AL_TableView tableView);
	int tableViewContentsBufferCount(AL_TableView tableView);
	void tableViewCellLoad(AL_TableView tableView, int index, UnityEngine.GameObject obj);
	void tableViewCellErased(AL_TableView tableView, int index, UnityEngine.GameObject obj);
	UnityEngine.Vector2 tableViewLineSize(AL_TableView tableView, int index);
}
