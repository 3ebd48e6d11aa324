using UnityEngine;

/// <summary>
/// A spawned bunch of flowers: takes the sprites of its flower kind.
/// </summary>
public class Flowers : MonoBehaviour
{
    public SpriteRenderer[] myRenderers;

    public void SetFlowerInfos(Sprite[] sprites)
    {
        SetFlowerInfosWithOutSound(sprites);
        SoundManager.GetInstance.PublicSoundFSM.SendEvent("Flower");
    }

    public void SetFlowerInfosWithOutSound(Sprite[] sprites)
    {
        for (int i = 0; i < myRenderers.Length; i++)
        {
            myRenderers[i].sprite = sprites[i];
        }
    }
}
