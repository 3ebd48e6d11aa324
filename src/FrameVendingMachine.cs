using UnityEngine;

/// <summary>
/// Colour data of the slot machine: SolutionNumbers_Bird7 gives each symbol a 1-based number
/// that picks its colour in colorNumbers.
/// </summary>
public class FrameVendingMachine : MonoBehaviour
{
    public Color[] colorNumbers;
    public int[] SolutionNumbers_Bird7;
}
