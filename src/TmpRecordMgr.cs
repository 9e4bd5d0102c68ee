//换角色前的状态
public class TmpRecordMgr
{
	/// <summary>
	/// One instance, reached through TSingleton, holds the state around a role change.
	/// </summary>
	public int OldRoleId;
	public float OldHp;
	public int ChangeRoleId;
}
