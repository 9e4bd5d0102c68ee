/*
 * Lets a scene object save and restore its transform hierarchy through RecordUtil, tagged with its
 * prefab id.
 */
using UnityEngine;

public class RecordInfo : MonoBehaviour
{
    public int prefabId;

    [HideInInspector]
    public bool isInViewRect;

    public RecordData Serialized(int prefabUid = -1)
    {
        // Resets the shared depth counter so the walk starts at the root.
        RecordUtil.sDepth = -1;
        return RecordUtil.Serialized(transform, prefabId, prefabUid);
    }

    public void Deserialize(RecordData info)
    {
        RecordUtil.Deserialize(transform, info);
    }
}
