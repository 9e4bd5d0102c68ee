/*
 * Saves and restores a transform hierarchy. Serialized records one object's position, rotation,
 * scale and lightmap, then records each child recursively and adds the child records to the
 * scene's DoRecord list rather than to childData. Each record carries its depth and a path of
 * sibling indices. Deserialize rebuilds the same paths to fetch each child's record from DoRecord.
 * The static counters sDepth and dDepth track depth during the recursion and return to -1 after a
 * call that starts at -1.
 */
using UnityEngine;

//记录数据结构
[System.Serializable]
public class LightmapData
{
    //光照纹理块
    public Vector4 lightmapTilingOffset;
    //纹理索引
    public int lightmapIndex;
}

//资源信息结构
[System.Serializable]
public class RecordData
{
    //预设ID
    public int prefabId;
    //预设唯一ID
    public int prefabUid = -1;
    //位置
    public Vector3 position;
    //大小
    public Vector3 localScale;
    //纹理信息
    public LightmapData lightmap;
    //旋转
    public Quaternion rotation;
    //层级索引
    public int mDepth = -1;
    //左右索引
    public int mWidth = -1;
    //从根到该级的左右索引路径
    public string mPath;
    //父级
    public Transform mParent;
    //子级
    [System.NonSerialized]
    public RecordData[] childData;
    //激活状态
    public bool isActive;
}

public class RecordUtil
{
    /// <summary>
    /// Depth of the node being serialized: -1 for the root, 0 for its children, 1 for
    /// grandchildren.
    /// </summary>
    public static int sDepth = -1;

    public static int dDepth = -1;

    //序列化通用完整信息
    public static RecordData Serialized(Transform trans, int prefabId, int prefabUid = -1)
    {
        var data = new RecordData();
        data.prefabId = prefabId;
        data.position = trans.position;
        data.rotation = trans.rotation;
        data.localScale = trans.localScale;
        data.prefabUid = prefabUid;
        data.mDepth = sDepth;
        data.mPath = GetPath(trans, sDepth);

        // Only the root record keeps its parent, so Deserialize reparents only the root.
        if (sDepth == -1)
        {
            data.mParent = trans.parent;
        }

        if (trans.gameObject.GetComponent<Renderer>() != null)
        {
            data.lightmap = new LightmapData();
            data.lightmap.lightmapIndex = trans.gameObject.GetComponent<Renderer>().lightmapIndex;
            data.lightmap.lightmapTilingOffset = trans.gameObject.GetComponent<Renderer>().lightmapScaleOffset;
        }

        if (trans.childCount > 0)
        {
            // Without a DoRecord in the scene, children are not recorded at all.
            var record = GameObject.FindObjectOfType(typeof(DoRecord)) as DoRecord;

            if (record != null)
            {
                for (int i = 0; i < trans.childCount; i++)
                {
                    // Raised before each child call and lowered at the end of that call, so every
                    // child sees its parent's depth plus one.
                    sDepth++;

                    //递归获取子级
                    var child = Serialized(trans.GetChild(i), prefabId, prefabUid);
                    child.mWidth = i;

                    record.otherChildDataList.Add(child);
                }
            }
        }
        else
        {
            data.childData = null;
        }

        if (sDepth > -1)
        {
            sDepth--;
        }

        return data;
    }
    //反序列化通用
    public static void Deserialize(Transform trans, RecordData info)
    {
        trans.position = info.position;
        trans.rotation = info.rotation;
        trans.localScale = info.localScale;

        if (info.mParent != null)
        {
            trans.parent = info.mParent;
        }

        if (trans.gameObject.GetComponent<Renderer>() != null)
        {
            trans.gameObject.GetComponent<Renderer>().lightmapIndex = info.lightmap.lightmapIndex;
            trans.gameObject.GetComponent<Renderer>().lightmapScaleOffset = info.lightmap.lightmapTilingOffset;
        }

        var r = GameObject.FindObjectOfType(typeof(DoRecord)) as DoRecord;

        if (r != null)
        {
            for (int i = 0; i < trans.childCount; i++)
            {
                dDepth++;

                // Parent path plus "/" plus the index matches what GetPath stored for that child.
                var child = r.GetChildRecordData(info.prefabUid, dDepth, i, info.mPath + "/" + i);

                if (child != null)
                {
                    Deserialize(trans.GetChild(i), child);
                }
                else
                {
                    // With no record found, the counter is lowered here, because no recursive call
                    // will lower it.
                    dDepth--;
                }
            }
        }

        if (dDepth > -1)
        {
            dDepth--;
        }
    }

    //从根到该级的左右索引路径
    static string GetPath(Transform trans, int depth)
    {
        // Example: child 1 of the root's child 2 is at depth 1 and gets "/2/1"; the root, at depth
        // -1, gets an empty path.
        return depth < 0 ? string.Empty : GetPath(trans.parent, depth - 1) + "/" + trans.GetSiblingIndex();
    }
}
