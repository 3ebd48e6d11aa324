/*
 * Question-mark marker kept across scene loads and left inactive until SetQuestionMark places it
 * with a chosen sprite; Hide and Appear toggle only its renderer and collider, while
 * SetOffQuestionMark deactivates the whole object.
 */
using UnityEngine;

public class EventQuestionMark : MonoBehaviour {
    [SerializeField]
    Sprite[] hello;
    Transform myTrf;
    [SerializeField]
    SpriteRenderer myRen;
    [SerializeField]
    BoxCollider2D myCol;

    void Awake()
    {
        myTrf = transform;
        DontDestroyOnLoad(this);
        this.gameObject.SetActive(false);
    }
    public void Hide()
    {
        myRen.enabled = false;
        myCol.enabled = false;
    }

    public void Appear()
    {
        myRen.enabled = true;
        myCol.enabled = true;
    }

    public void SetQuestionMark(Vector3 Position ,int index=0)
    {
        myRen.sprite = hello[index];
        // Z is forced to -9 whatever position is passed in.
        Position.z = -9f;
        myTrf.position = Position;
        this.gameObject.SetActive(true);
    }

    public void SetOffQuestionMark()
    {
        this.gameObject.SetActive(false);
    }
}
