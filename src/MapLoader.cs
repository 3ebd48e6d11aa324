/*
 * Forwards a requested scene name to GameManager.NextLoadLevel to load the next level.
 */
using UnityEngine;

public class MapLoader : MonoBehaviour {

    public Vector2 Position;
    public string _NextLoadLevel = string.Empty;

    public void NextLoadLevel(string SceneName) {
        GameManager.GetInstance.NextLoadLevel(SceneName);
    }
}
