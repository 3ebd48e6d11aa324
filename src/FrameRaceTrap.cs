/*
 * A fixed grid trap, either food or a finish. On Start it registers itself in the frame's trap map
 * at myintTwo, and Dictionary.Add throws if two traps share a cell. isEat and the sprite switch
 * together between eaten and original.
 */
using UnityEngine;

public class FrameRaceTrap : MonoBehaviour {

    [SerializeField]
    FrameRace myFrame;
    public SpriteRenderer myRenderer;

    public string myName;
    public string FinishTag;
    public intTWO myintTwo;
    public Sprite OriginSprite;
    public Sprite AfterEatSprite;
    public bool isEat = false;
    
    void Start ()
    {
        myFrame.speTiles.Value.Add(myintTwo, this);
    }

    public void changeSprite(Sprite toChangeSprite)
    {
        myRenderer.sprite = toChangeSprite;
    }

    public void SetEat()
    {
        isEat = true;
        myRenderer.sprite = AfterEatSprite;
    }

    public void SetOrigin()
    {
        isEat = false;
        myRenderer.sprite = OriginSprite;
    }
}
