/*
 * Lazily created singleton whose object runs coroutines for callers, such as destroying a
 * GameObject after a delay, even when the caller has no MonoBehaviour of its own.
 */
using UnityEngine;
using System.Collections;

public class Factory : MonoBehaviour
{
    private static Factory self;
    public static Factory Self
    {
        get
        {
            if (self == null)
            {
                GameObject go = new GameObject("Factory");
                self = go.AddComponent<Factory>();
                
            }
            return self;
        }
    }

    public void DestroyDelay(GameObject go, float delay)
    {
        StartCoroutine(ExeDestroyDelay(go, delay));
    }

    IEnumerator ExeDestroyDelay(GameObject go, float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(go);
    }
}
