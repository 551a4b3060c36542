using UnityEngine;

public class gCorn : MonoBehaviour {
    public bool isFinished;

    private float size;
    private float maxSize = 0.5f;

	void Start () {
        UpdateSize();
	}
	
	void UpdateSize ()
	{
        transform.localScale = new Vector3(size, size, size);
	}

    void Update()
    {
        // Growth steps only every 40th frame and uses that frame's deltaTime. At 60 fps a step
        // averages about 0.008, so reaching 0.5 takes about 60 steps, roughly 40 s.
        if (Time.frameCount % 40 == 0) 
        {
            if (!isFinished && size < maxSize && gMissions.Instance.mission4.isStarted)
            {
                size += Time.deltaTime * 0.5f * Random.Range(0, 2f);
                UpdateSize();

                // isFinished is set before M4_T, so each plant reports only once.
                if (size >= maxSize)
                {
                    isFinished = true;
                    gMissions.Instance.M4_T();
                }
            }
        }
    }
}
