using UnityEngine;

/// <summary>
/// Only the type of GameManager.nowForPlaymaker.
/// </summary>
public class ForPlayMaker : MonoBehaviour
{
}
