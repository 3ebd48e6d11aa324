using System.Collections;
using UnityEngine;

/// <summary>
/// On the camera that takes the save slot's screenshot into its target texture.
/// </summary>
public class RenderCamera : MonoBehaviour
{
    public IEnumerator RenderToTexture()
    {
        // 프레임이 다 그려진 뒤에 찍는다.
        yield return new WaitForEndOfFrame();
        GetComponent<Camera>().Render();
    }
}
