/*
 * Base for persistent singletons: GetInstance finds and caches the first scene object of type T on
 * first use, returning null if none exists, and Awake keeps the object across scene loads but
 * destroys it when another object of the same type already exists.
 */
using UnityEngine;

public class Singleton<T>: MonoBehaviour where T: MonoBehaviour
{
    protected static T instance;
    public static T GetInstance
    {
        get
        {
            // 사용합수 있는 오브젝트인지 체크
            if (instance == null)
            {
                // 현재 씬에서 해당클래스 타입으로 불러옴
                instance = FindObjectOfType(typeof(T)) as T;
                if (instance == null)
                {
                    return null;
                }
            }
            // 해당 클래스가 반환
            return instance;
        }
    }
    public void Awake()
    {
        DontDestroyOnLoad(this);
        if(FindObjectsOfType(GetType()).Length>1)
        {
            Destroy(gameObject);
        }
    }
}
