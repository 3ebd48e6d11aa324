/*
 * A tutorial scroll-view button that shows a name and sprite and plays a tap sound when clicked;
 * the first click makes it the scroll view's target, and a later click passes its item info on.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Tutorial_Button : MonoBehaviour {
	public string Name;
    public Text ButtonText;
    public Tutorial_ScrollView ScrollView;
    public ItemInfo MyItemInfo;

	public void SetName(string name)
    {
        Name = name;
        ButtonText.text = name;
    }

    public void SetImage(Sprite img)
    {
        GetComponent<Image>().sprite = img;
    }



    public void Button_Click()
    {
        // A second tap on the current target confirms its item; otherwise the open explanation
        // closes first, then this button becomes the target.
        if (ScrollView.TargetButton == this)
        {
            SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
            ScrollView.ButtonClicked(MyItemInfo);
		}
		else
		{
			SoundManager.GetInstance.PublicSoundFSM.SendEvent("Tap");
			ScrollView.ItemExplainOff();
			ScrollView.SetOnTargetItem(this);
		}
	}
}
