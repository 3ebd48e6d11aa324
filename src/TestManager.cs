/*
 * Provides a scene-persistent singleton for score keeping, time formatting, debug scene switching,
 * a jump tween and a camera zoom. Best times are kept in myScoreArray in ascending order, with 0
 * marking an empty slot. The array is loaded from ES2 storage in Start and saved again whenever
 * AddScore inserts a value. ZoomX2In stores the camera's original size and position, and ZoomX2Out
 * tweens back to them, so a zoom-in must come before its zoom-out. The two also add and remove the
 * "Zoom" button lock between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TestManager : Singleton<TestManager>
{
	public Camera myCamera;
	public GameObject Player;
	public Text debug;

	[SerializeField] float[] myScoreArray;
	string tmp2;

    public int i;

	// Use this for initialization
	void Start ()
    {
		LoadFromSystem(ref myScoreArray, "System.myScoreArray");
    }

	/// <summary>
	/// Example: 3725.5 gives hour 1, min 62 - 60 = 2, sec 5 and mil 50, so the result is
	/// "01:02:05:&lt;size=16&gt;50&lt;/size&gt;". Zero or negative input returns null.
	/// </summary>
	public string FloatToTime(float Time)
	{
		if(Time>0)
		{
			int hour = (int)Time/ 3600;
			int min = (int)Time / 60 - hour * 60;
			int sec = (int)Time % 60;
			float mil = (Time - Mathf.Floor(Time)) * 100;
			// Without this clamp, a fraction such as 0.996 yields 99.6, which the "00" format
			// rounds to the three-digit "100".
			if(mil>99f)
			{
				mil = 99;
			}
			tmp2 = string.Format("{0:00}:{1:00}:{2:00}:<size=16>{3:00}</size>", hour, min, sec, mil);


			return tmp2;	
		}
		else
		{
			return null;
		}

	}

	public float GetScoreArrayValue(int i)
	{
		return myScoreArray[i];
	}

	/// <summary>
	/// Lower is better. Example: [10, 20, 0] plus 15 stops at i = 1, shifts 20 into the last slot
	/// and gives [10, 15, 20]. If the array is full and the value is not lower than any entry,
	/// nothing is inserted or saved.
	/// </summary>
	public void AddScore(float willAddScore)
	{
		//점수 경신
		for(int i = 0; i < myScoreArray.Length; i++)
		{
			if(willAddScore < myScoreArray[i] || myScoreArray[i] == 0)
			{
				for(int j = myScoreArray.Length-1 ; j > i ; j--)
				{
					myScoreArray[j] = myScoreArray[j-1];
				}
				myScoreArray[i] = willAddScore;

				SaveToSystem(myScoreArray,"System.myScoreArray");
				break;
			}
		}
	}

	#region ES2 래핑 함수
	public void SaveToSystem<T>(T[] param, string identifier)
	{
		ES2.Save(param, "SystemData.txt?tag=" + identifier);
	}
	/// <summary>
	/// Leaves toLoad untouched and returns false when the tag is absent, so the serialized default
	/// array stays in use.
	/// </summary>
	public bool LoadFromSystem<T>(ref T[] toLoad, string identifier)
	{
		if(ES2.Exists("SystemData.txt?tag=" + identifier))
		{
			toLoad = ES2.LoadArray<T> ("SystemData.txt?tag=" + identifier);
			return true;
		}
		return false;
	}
	#endregion ES2 래핑 함수

	public void LeftDebug()
	{
		StartCoroutine(SaveLoadTest());
	}
	public void CenterDebug()
	{
		StartCoroutine(SaveLoadTest2());
	}
	public void RightDebug(string itemName)
	{
		ObjectManager.GetInstance.GetItemS(itemName);
	}
	public void LoadScene(string SN)
	{
		print(SN + "Load");
		SceneManager.LoadScene(SN);
	}

	public void SetText(string no)
	{
		debug.text = ++i + " " + no;
	}


	public IEnumerator SaveLoadTest()
	{
		SceneManager.LoadScene("Debug_GoIntro");
		yield break;
	}

	public IEnumerator SaveLoadTest2()
	{
		// Picks the last loaded scene not named Intro or Prefabs, falling back to the first scene.
		// It then loads Prefabs and that scene in turn, one frame apart.
		Scene[] allScenes = SceneManager.GetAllScenes();

		Scene realScene = allScenes[0];

		for(int i = 0; i < allScenes.Length; i++)
		{
			if(allScenes[i].name == "Intro"||allScenes[i].name == "Prefabs")
			{}
			else
			{
				realScene = allScenes[i];
			}
		}

		string goingScene = realScene.name;

		yield return 0;
		SceneManager.LoadScene("Prefabs");

		yield return 0;
		SceneManager.LoadScene(goingScene);

	}

	public void InveModeOnOff(GameObject InveScene)
	{
		if(ObjectManager.GetInstance.isInveModeOn)
		{
			ObjectManager.GetInstance.InveModeOff();
		}
		else
		{
			ObjectManager.GetInstance.InveModeOn(InveScene);
		}
	}

	/// <summary>
	/// DoJump's tweens write these offsets and MoveUpdate reads them every frame, so two jumps
	/// running at once would share them.
	/// </summary>
	Vector2 plusMovingV;
	float plusMoving;
	float plusJumping;

	//시간 앞에 movingValue값 만큼 이동하며 JumpValue 높이만큼 점프
	public IEnumerator DoJump(Transform MovingObject, Vector2 movingValue, float JumpValue, float dur)
	{
		plusMovingV = new Vector2(0,0);
		plusMoving = 0;
		plusJumping = 0;
		//업데이트에 값 전달
		Coroutine mu = StartCoroutine(MoveUpdate(MovingObject));

		var moving = 
			DOTween.To(() => plusMovingV, 
				x => plusMovingV = x, movingValue, dur)
			.SetEase(Ease.Linear);

		var YGoUp = DOTween.To(()=> plusJumping, 
				x => plusJumping = x, JumpValue, dur/2)
			.SetEase(Ease.OutQuad);

		// The rise and the fall each last dur/2, so the vertical arc ends together with the linear
		// horizontal move.
		yield return YGoUp.WaitForCompletion(); 
			var YGoDown = DOTween.To(()=> plusJumping, 
					x => plusJumping = x, 0, dur/2)
				.SetEase(Ease.InQuad);

		yield return YGoDown.WaitForCompletion(); 
		yield return moving.WaitForCompletion(); 




		// Stopping the per-frame update leaves the object at its final horizontal offset with zero
		// jump height.
		StopCoroutine(mu);

	}

	public IEnumerator MoveUpdate(Transform MovingObject)
	{
		// The start position is captured once, so the offsets are added to it each frame rather
		// than accumulating.
		Vector3 OLP = MovingObject.localPosition;
		while(true)
		{
			MovingObject.localPosition = new Vector3(OLP.x + plusMovingV.x, OLP.y + plusMovingV.y + plusJumping, OLP.z);
			yield return null;
		}
	}
		
	public float ZoomSpeed = 0.5f;
	public float MoveSpeed = 0.5f;
	Transform ZoomObject;
	Vector3 originCameraPosi;
	float originCameraSize;

	public void zoomX2In(Transform zoomTrf)
	{
        StartCoroutine(ZoomX2In(zoomTrf));
	}

	public IEnumerator ZoomX2In(Transform zoomTrf, bool justZoom = false)
	{
        ButtonManager.GetInstance.AddLockReason("Zoom");

        ZoomObject = zoomTrf;
        Camera mainCamera = Camera.main;
		Transform mainCamTrf = mainCamera.transform;
		// Halving the size doubles the magnification, for example 5 to 2.5. The saved values are
		// what ZoomX2Out returns to.
		originCameraSize = mainCamera.orthographicSize;
		originCameraPosi = mainCamTrf.position;

		var ZoomT = 
			DOTween.To(() => mainCamera.orthographicSize, 
				x => mainCamera.orthographicSize = x, originCameraSize/2, ZoomSpeed);

		Vector3 targetPosi = zoomTrf.position;
		// Fixing z at -10 keeps the camera in front of the target rather than moving it to the
		// target's depth.
		targetPosi.z = -10f;

		mainCamTrf.DOMove(targetPosi,MoveSpeed);

		yield return ZoomT.WaitForCompletion(); 
        // The exit button is registered only without justZoom, matching the condition under which
        // ZoomX2Out removes it.
        if(!justZoom)
            ButtonManager.GetInstance.ExitButtonOn(zoomOut);
    }

    public void zoomOut()
    {
        StartCoroutine(ZoomX2Out());
    }

	public IEnumerator ZoomX2Out(bool justZoom = false)
	{
        if (!justZoom)
            ButtonManager.GetInstance.ExitButtonOff(zoomOut);

        Camera mainCamera = Camera.main;
		Transform mainCamTrf = mainCamera.transform;

		var ZoomT = 
			DOTween.To(() => mainCamera.orthographicSize, 
				x => mainCamera.orthographicSize = x, originCameraSize, ZoomSpeed);

		mainCamTrf.DOMove(originCameraPosi,MoveSpeed);

		yield return ZoomT.WaitForCompletion();

        // Buttons stay locked until the zoom-out size tween has finished.
        ButtonManager.GetInstance.RemoveLockReason("Zoom");

    }
}
