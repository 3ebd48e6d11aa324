/*
 * An arrow tile that stores its direction and cell. SetHide and SetAppear toggle only the
 * renderer, and the isHide guard makes repeated calls do nothing.
 */
using UnityEngine;

public class FrameRaceTile : MonoBehaviour {
    public GameObject GO;
    public SpriteRenderer myRender;
    public Transform myTRF;
    public FourDir myDIr;
    public intTWO myIntTWO;

    public bool isHide;


    //알고보니 SetActive로 꺼지는 오브젝트에는 버튼컴포넌트가 사용되지 않음.
    //SetHide SetAppear 실행
    public void SetHide()
    {
        if (!isHide)
        {
            myRender.enabled = false;
            isHide = true;
        }
    }
    public void SetAppear()
    {
        if (isHide)
        {
            myRender.enabled = true;
            isHide = false;
        }
    }
}
