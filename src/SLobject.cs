using UnityEngine;

/// <summary>
/// Base of the objects that keep their state in the current save file through ES2.
/// easySave / easyLoad key a value by scene name, object name and id, so objects saving the same
/// id stay apart; SaveToCurrent / LoadFromCurrent use the id itself as the key, for flags other
/// code reads by name. A load of a missing key returns false and leaves the value as it was.
/// </summary>
public class SLobject : MonoBehaviour
{
    // 이 오브젝트만의 키 : 씬이름.오브젝트이름.id
    string ObjectKey(string id)
    {
        return gameObject.scene.name + "." + gameObject.name + "." + id;
    }

    string CurrentPath(string key)
    {
        return ObjectManager.GetInstance.currentDataName + "?tag=" + key;
    }

    public void easySave<T>(T value, string id)
    {
        SaveToCurrent(value, ObjectKey(id));
    }

    public void easySave<T>(T[] value, string id)
    {
        SaveToCurrent(value, ObjectKey(id));
    }

    public bool easyLoad<T>(ref T value, string id)
    {
        return LoadFromCurrent(ref value, ObjectKey(id));
    }

    public bool easyLoad<T>(ref T[] value, string id)
    {
        return LoadFromCurrent(ref value, ObjectKey(id));
    }

    public void SaveToCurrent<T>(T value, string id)
    {
        ES2.Save(value, CurrentPath(id));
    }

    public void SaveToCurrent<T>(T[] value, string id)
    {
        ES2.Save(value, CurrentPath(id));
    }

    public bool LoadFromCurrent<T>(ref T value, string id)
    {
        if (ES2.Exists(CurrentPath(id)))
        {
            value = ES2.Load<T>(CurrentPath(id));
            return true;
        }
        return false;
    }

    public bool LoadFromCurrent<T>(ref T[] value, string id)
    {
        if (ES2.Exists(CurrentPath(id)))
        {
            value = ES2.LoadArray<T>(CurrentPath(id));
            return true;
        }
        return false;
    }
}
