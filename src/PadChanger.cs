/*
 * Swaps the sprites of a directional pad's two images to match a direction string.
 */
using UnityEngine;

using UnityEngine.UI;

public class PadChanger : MonoBehaviour {

    public Image myImg;
    public Image baseImg;

    public Sprite idle = null;
    public Sprite leftDown=null;
    public Sprite rightDown=null;
    public Sprite upDown=null;
    public Sprite downDown=null;
    
    public Sprite baseIdle=null;
    public Sprite LU = null;
    public Sprite LD = null;
    public Sprite RU = null;
    public Sprite RD = null;

    public void SetImage(string dir) {
       
       // Both images are reset to idle first, so an unrecognised string or null leaves the pad
       // idle, and at most one image then changes.
       myImg.sprite=idle;
       baseImg.sprite=baseIdle;
       // Cardinal names change only myImg and diagonal codes change only baseImg; "Front" maps to
       // the down sprite and "Back" to the up sprite.
       if (dir == "Left")
       {
           myImg.sprite = leftDown;
       }
       else if (dir == "Right")
       {
           myImg.sprite = rightDown;
       }
       else if (dir == "Front")
       {
           myImg.sprite = downDown;
       }
       else if (dir == "Back")
       {
           myImg.sprite = upDown;
       }
       else if (dir == "LU")
       {
           baseImg.sprite = LU;
       }
       else if (dir == "LD")
       {
           baseImg.sprite = LD;
       }
       else if (dir == "RU")
       {
           baseImg.sprite = RU;
       }
       else if (dir == "RD")
       {
           baseImg.sprite = RD;
       }
       
    }

    
}
