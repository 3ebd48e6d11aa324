/*
 * Keeps BodyRB kinematic while qualifying objects touch this body, and records which sides are
 * blocked. A collision's first contact normal is sorted into Front, Back, Left or Right and
 * registered through BDobjAdd, which turns that side's flag on. Removal starts outside this class
 * through BDobjRemover and finishes a frame later in RemoveNF. RemoveNF clears a side only when no
 * other entry still holds it, and it releases BodyRB once the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KinematicController : MonoBehaviour
{
    public Rigidbody2D TriggerRB;
    public Rigidbody2D BodyRB;

    ActionListener.Dir BlockDir;

    public bool BlockL;
    public bool BlockR;
    public bool BlockF;
    public bool BlockB;
    public Vector2 colVec;

    /// <summary>
    /// One registered contact and its side. BDObj has no equality override, so List.Remove and the
    /// != check in RemoveNF match entries by reference.
    /// </summary>
    [System.Serializable]
    public class BDObj
    {
        public GameObject Bobj;
        public ActionListener.Dir BlockDir;

        public BDObj(GameObject adBobj, ActionListener.Dir addir)
        {
            Bobj = adBobj;
            BlockDir = addir;
        }
    }

    public List<BDObj> myBDObjs = new List<BDObj>();

    private void OnCollisionEnter2D(Collision2D col)
    {
        print(col.gameObject.layer.ToString());
        if (col.gameObject.tag == "Player" || col.gameObject.layer == 12) // 킨매틱 구현할 수 있는 블록 및 유닛 조건 
        {
            // Only the first contact point's normal is used, and its angle to world up picks the
            // side.
            Vector3 normal = col.contacts[0].normal;
            float angle = Vector3.Angle(normal, Vector3.up);
            ActionListener.Dir dir = ActionListener.Dir.Front;

            colVec = normal;

            // Mathf.Approximately has a very small tolerance, so a sloped normal such as 45
            // degrees matches none of the checks and keeps the default Front.
            if (Mathf.Approximately(angle, 0))
            {
                dir = ActionListener.Dir.Front;
            }
            if (Mathf.Approximately(angle, 180))
            {
                dir = ActionListener.Dir.Back;
            }
            if (Mathf.Approximately(angle, 90))
            {
                //회전축 정와 Normal벡터 외적
                Vector3 cross = Vector3.Cross(Vector3.forward, normal);
                // Worked values: normal (1,0,0) gives cross (0,1,0), so Left; normal (-1,0,0)
                // gives cross (0,-1,0), so Right.
                if (cross.y > 0) // y축 외적
                {
                    dir = ActionListener.Dir.Left;
                }
                else
                {
                    dir = ActionListener.Dir.Right;
                }
            }

            BDobjAdd(col.gameObject, dir);

            // This runs on every qualifying contact, repeats included, and only RemoveNF turns it
            // off again.
            BodyRB.isKinematic = true;
        }
    }

    /// <summary>
    /// Each GameObject is listed once with the side of its first contact; a repeat contact neither
    /// adds an entry nor turns its side on again, but renews the entry so a removal still pending
    /// for the old one leaves it listed.
    /// </summary>
    public void BDobjAdd(GameObject obj, ActionListener.Dir dir)
    {
        bool objAdd = true;
        for (int i = 0; i < myBDObjs.Count; i++)
        {
            if (myBDObjs[i].Bobj == obj)
            {
                // The new instance keeps the first side. A RemoveNF already waiting on the old
                // instance finds nothing to remove, and it sees the new entry on the same side, so
                // the flag stays on.
                myBDObjs[i] = new BDObj(obj, myBDObjs[i].BlockDir);
                objAdd = false;
            }
        }
        if (objAdd)
        {
            DirOn(dir);
            myBDObjs.Add(new BDObj(obj, dir));
        }
    }

    public void DirOn(ActionListener.Dir dir)
    {
        if (dir == ActionListener.Dir.Back)
        {
            BlockB = true;
        }
        else if (dir == ActionListener.Dir.Front)
        {
            BlockF = true;
        }
        else if (dir == ActionListener.Dir.Left)
        {
            BlockL = true;
        }
        else if (dir == ActionListener.Dir.Right)
        {
            BlockR = true;
        }
    }

    public void DirOff(ActionListener.Dir dir)
    {
        if (dir == ActionListener.Dir.Back)
        {
            BlockB = false;
        }
        else if (dir == ActionListener.Dir.Front)
        {
            BlockF = false;
        }
        else if (dir == ActionListener.Dir.Left)
        {
            BlockL = false;
        }
        else if (dir == ActionListener.Dir.Right)
        {
            BlockR = false;
        }
    }

    public void BDobjRemover(GameObject obj)
    {
        //Find & remove a GaemObject in bobjs
        for (int i = 0; i < myBDObjs.Count; i++)
        {
            if (myBDObjs[i].Bobj == obj)
            {
                StartCoroutine(RemoveNF(myBDObjs[i]));
            }
        }
    }

    IEnumerator RemoveNF(BDObj del)
    {
        // Waits one frame, so a contact renewed through BDobjAdd in the meantime keeps its entry.
        yield return 0;

        bool delDir = true;
        for (int i = 0; i < myBDObjs.Count; i++)
        {
            if (del != myBDObjs[i])
            {
                // A second entry on the same side keeps the flag on. For example, when one of two
                // Left contacts leaves, BlockL stays true.
                if (del.BlockDir == myBDObjs[i].BlockDir)
                {
                    delDir = false;
                }
            }
        }
        if (delDir)
        {
            DirOff(del.BlockDir);
        }
        myBDObjs.Remove(del);

        // When no contacts remain, BodyRB goes back to non-kinematic physics.
        if (myBDObjs.Count == 0)
        {
            BodyRB.isKinematic = false;
        }
    }
}
