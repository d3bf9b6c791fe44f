/*
 * Keeps its object across scene loads until the musicPlaying preference reads 0, which includes a
 * missing key, and then destroys it.
 */
using UnityEngine;
[System.Serializable]
public class DestroyOnLand : MonoBehaviour
{
	public float musicPlaying;

	public virtual void Awake()
	{
		DontDestroyOnLoad(transform.gameObject);
	}

	public virtual void Update()
	{
		musicPlaying = PlayerPrefs.GetFloat("musicPlaying");
		if (musicPlaying == 0)
		{
			Destroy(gameObject);
		}
	}
}
