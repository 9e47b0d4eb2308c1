/// <summary>
/// A chapter: the ids of its stages, in order. A locked chapter needs its listId purchased.
/// </summary>
public class StageList {
	public string listId;
	public string listName;
	public bool locked;
	public string[] stageIds;
}
