/*
 * Keeps records of child objects and returns the first whose prefab uid, depth, width and path all
 * match, or null when none does.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoRecord : MonoBehaviour
{
	//子级的记录数据
	public List<RecordData> otherChildDataList = new List<RecordData>();

	public RecordData GetChildRecordData(int prefabUid, int depth, int width, string path)
	{
		return otherChildDataList.Find(data => data.prefabUid == prefabUid && data.mDepth == depth && data.mWidth == width && data.mPath == path);
	}
}
