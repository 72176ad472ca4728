/*
 * Shows a loading picture as a child of one persistent loading-screen object, and removes it
 * again. The instance getter reuses a LoadingScreen found in the scene, or else builds one that
 * survives scene loads. Open loads the picture prefab chosen by m_pictureIndex and does nothing
 * while a picture is already up. LoadRandom only changes which picture the next Open will use.
 */
using System.Collections;
using UnityEngine;

public class LoadingScreen : MonoBehaviour
{
	public const string kPicturePath = "LoadingScreens/LoadingScreen_";
	public const int kPictures = 3;

	private static LoadingScreen m_instance = null;
	public static LoadingScreen instance
	{
		get
		{
			if(m_instance == null)
			{
				// Reuses an existing screen so that a second singleton object is not created.
				m_instance = FindObjectOfType(typeof(LoadingScreen)) as LoadingScreen;
			}
			if(m_instance == null)
			{
				GameObject screen = new GameObject("LoadingScreen");
				DontDestroyOnLoad(screen);
				m_instance = screen.AddComponent<LoadingScreen>();
			}
			return m_instance;
		}
	}

	private int m_pictureIndex = 1;
	private GameObject m_picture = null;

	public void Open()
	{
		if(m_picture != null)
		{
			return;
		}
		// The resource path is the prefix plus the index, for example the prefix followed by 2.
		m_picture = Instantiate(Resources.Load(kPicturePath + m_pictureIndex)) as GameObject;
		m_picture.transform.parent = transform;
		Debug.Log("LoadingScreen open: " + kPicturePath + m_pictureIndex);
	}

	public void Close()
	{
		if(m_picture != null)
		{
			Destroy(m_picture);
			m_picture = null;
			Debug.Log("LoadingScreen closed");
		}
	}

	public bool IsOpen()
	{
		return m_picture != null;
	}

	// Picks a picture at random for the next opening, and opens with it when asked.
	public IEnumerator LoadRandom(bool open)
	{
		// Random.Range with ints excludes the upper bound, so the index is 1, 2 or 3.
		m_pictureIndex = Random.Range(1, kPictures + 1);
		if(open)
		{
			// Close must come first because Open returns early while any picture is still shown.
			Close();
			Open();
		}
		yield break;
	}
}
