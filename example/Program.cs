// The start: plays the Unity engine's part (the host). It loads the Intro scene, runs the opening
// fade, presses New Start, lets FirstRoom load, then plays a little in the fridge, printing what
// the game's own classes did at each step.
using System;
using System.Linq;
using PixelCrushers.DialogueSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static void Report(string step)
    {
        ButtonManager buttons = ButtonManager.GetInstance;
        ObjectManager objects = ObjectManager.GetInstance;
        Console.WriteLine("[frame " + Time.frameCount + ", " + Time.time.ToString("0.00") + " s] " + step);
        Console.WriteLine("  scene: " + SceneManager.GetActiveScene().name
            + " | player: " + GameManager.GetInstance.Player.transform.position
            + " | map touch: " + buttons.MapTouchOn
            + " | locks: [" + string.Join(", ", buttons.lockingReasons) + "]"
            + " | items: [" + string.Join(", ", objects.HaveItems.Select(i => i.name)) + "]");
    }

    public static void Main()
    {
        Scenes.Install();
        Host.LoadScene("Intro");
        Button newStart = Scenes.NewStartButton;
        Report("Intro loaded; New Start enabled: " + newStart.enabled);

        Host.RunUntil(() => newStart.enabled, 200);
        Report("opening fade done; New Start enabled: " + newStart.enabled);

        newStart.OnPointerClick(new PointerEventData());
        Report("New Start pressed; map changing: " + GameManager.GetInstance.MapChanging);

        Host.RunUntil(() => SceneManager.GetActiveScene().name == "FirstRoom" && !GameManager.GetInstance.MapChanging, 500);
        ButtonManager.GetInstance.RemoveLockReason("firstStart"); // FirstRoom's opening graph (a PlayMaker asset)
        Report("FirstRoom reached");

        ObjectManager objects = ObjectManager.GetInstance;
        objects.GetItemS("새알");
        Host.Frame();
        Report("picked up an egg; dialogue: " + DialogueManager.CurrentLine);
        DialogueManager.Continue();
        Host.Frame();

        Tutorial_Button eggButton = objects.HaveItemMenu.GetComponentInChildren<Tutorial_Button>();
        eggButton.Button_Click();
        Report("egg selected in the item list; target item: " + objects.TargetItemName());

        objects.InveModeOn(Scenes.Fridge);
        PlaceItem shelf = Scenes.Fridge.GetComponentInChildren<PlaceItem>();
        shelf.OnClick();
        Report("fridge opened, egg put on the upper shelf: " + shelf.onItemName);

        // A tap on the freezer, one unit below the centre of the screen (72 px a unit).
        Host.PressMouse(new Vector2(640, 288));
        Host.Frame();
        Host.ReleaseMouse();
        Host.Frame();
        Report("freezer tapped; upper shelf holds: " + shelf.onItemName);

        shelf.OnClick();
        DialogueManager.Continue();
        objects.InveModeOff();
        Host.Frames(2);
        Report("took it out and closed the fridge; hatching egg saved: "
            + ES2.Exists(objects.currentDataName + "?tag=FirstRoom.getTheHatchingEgg"));
    }
}
