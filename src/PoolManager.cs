/*
 * Object pool for one prefab: InitPool fills a list with inactive copies parented under this
 * transform, PopObject hands them out first in, first out, and PushObject returns them.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolManager : MonoBehaviour
{
    [SerializeField]
    List<GameObject> listObj;
    Transform pool;
    GameObject obj;
    public void InitPool(GameObject obj, int poolSize)
    {
        listObj = new List<GameObject>();
        pool = transform;
        this.obj = obj;
        for (int i = 0; i < poolSize; ++i)
        {
            GameObject newObj = Instantiate(obj);
            PushObject(newObj);
        }
    }

    public GameObject PopObject()
    {
        if (listObj.Count > 0)
        {
            GameObject newObj = listObj[0];
            // The popped object is still inactive and under the pool, so the caller must activate
            // and place it.
            listObj.RemoveAt(0);
            return newObj;
        }
        else
        {
            // When the list is empty, a new copy is made under this object's parent instead of
            // under the pool.
            GameObject newObj = Instantiate(obj, transform.parent) as GameObject;
            return newObj;
        }
    }

    // new 사용을 하지 않는 Pool 클래스에서 오브젝트 생성시 클래스의 변수 자동 초기화가 되지 않음으로
    // 오브젝트가 생성되는 외부에서 초기화
    public void PushObject(GameObject obj)
    {
        listObj.Add(obj);
        obj.transform.parent = pool;
        obj.transform.localPosition = Vector3.zero;
        obj.SetActive(false);
    }

    public void ClearPool()
    {
		// After this, PushObject and PopObject fail on the null list until InitPool runs again.
		listObj = null;
        foreach(Transform child in pool)
        {
            Destroy(child.gameObject);
        }
    }
}
