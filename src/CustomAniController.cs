/*
 * Small helpers that swap this object's sprite, play or toggle its Animator, and forward facing
 * changes to the ActionListener on the same object. The animator calls use the Animator cached in
 * Start, so they must not run before Start.
 */
using UnityEngine;

public class CustomAniController : MonoBehaviour
{
    public Sprite[] Sprites;
    Animator myAni;

    private void Start()
    {
        myAni = GetComponent<Animator>();
    }

    public void ChangeAnim(int SpriteN)
    {
        // SpriteN must be a valid index into Sprites.
        GetComponent<SpriteRenderer>().sprite = Sprites[SpriteN];
    }

    public void Term()
    {
    }

    public void ChangeAni(string AniName)
    {
        myAni.Play(AniName);
    }
    public void AnimatorOff()
    {
        myAni.enabled = false;
    }
    public void AnimatorOn()
    {
        myAni.enabled = true;
    }
	/// <summary>
	/// DirSamer필요함
	/// </summary>
	/// <param name="DirS"></param>
	public void ChangeDirByString(string DirS)
	{
		// Needs an ActionListener on this object, which sets the facing and idle sprite there.
		GetComponent<ActionListener>().ChangeDirByString(DirS);
	}

    public void ChangeSprite(Sprite changer)
    {
        GetComponent<SpriteRenderer>().sprite = changer;
	}

}
