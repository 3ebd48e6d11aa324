/*
 * Holds sprite renderer, mask and water-flag fields. Its Start and Update bodies are empty.
 */
using UnityEngine;
using DG.Tweening;
public class IceKeyMold : MonoBehaviour {
    public SpriteRenderer mySR;
    public SpriteRenderer USR;
    public GameObject Mask;
    public bool OnTheWater = false;

    void Start () {
        
    }
	
	void Update () {
	
	}
}
