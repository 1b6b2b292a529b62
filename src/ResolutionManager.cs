using UnityEngine;
using System.Collections.Generic;
using BE;

[System.Serializable]
public class ObjectsToReposition
{
	public GameObject theObject;
	public Vector2 PosForIPad;
	public Vector2 PosForOthers;
}

[System.Serializable]
public class ObjectsToResize
{
	public GameObject theObject;
	public float scaleForIPad;
	public float scaleForOthers;
}

public class ResolutionManager : MonoBehaviour
{
	//how much to scale up or down for higher or lower resolutions
	private float screenHeight;
	private float screenWidth;

	//lis of objects to reposition (Only if you want to)
	public List<ObjectsToReposition> listOfObjectsToReposition;

	//the objects to scale up or down if required
	public List<ObjectsToResize> listOfObjectsToResize;

	void Start()
	{
		SetResolution();
	}

	public void SetResolution()
	{
		// Aspect 1.5 and above, covering 3:2 and 16:9, gets the normal layout; narrower screens,
		// such as 4:3 at 1.33, get the iPad layout.
		if (Camera.main.aspect >= 1.7f)		//16:9
		{
			SetForOtherResolutions();
		}
		else if (Camera.main.aspect >= 1.5f)		//3:2
		{
			SetForOtherResolutions();
		}

		else
		{
			SetThingsForIPAD();
		}
	}

	void SetThingsForIPAD()
	{
		for (int i = 0; i < listOfObjectsToResize.Count; i++)
		{
			listOfObjectsToResize[i].theObject.GetComponent<RectTransform>().localScale =
			new Vector3(listOfObjectsToResize[i].scaleForIPad, listOfObjectsToResize[i].scaleForIPad, 0);
		}

		//if your slot game spinner longer need to add here
		SlotGame.instance.LeftMarkerXPos = -455;
		SlotGame.instance.RightMarkerXPos = 455;

		for (int i = 0; i < listOfObjectsToReposition.Count; i++)
		{
			listOfObjectsToReposition[i].theObject.GetComponent<RectTransform>().anchoredPosition = listOfObjectsToReposition[i].PosForIPad;
		}
	}

	void SetForOtherResolutions()
	{
		for (int i = 0; i < listOfObjectsToResize.Count; i++)
		{
			listOfObjectsToResize[i].theObject.GetComponent<RectTransform>().localScale =
			new Vector3(listOfObjectsToResize[i].scaleForOthers, listOfObjectsToResize[i].scaleForOthers, 0);
		}

		for (int i = 0; i < listOfObjectsToReposition.Count; i++)
		{
			listOfObjectsToReposition[i].theObject.GetComponent<RectTransform>().anchoredPosition = listOfObjectsToReposition[i].PosForOthers;
		}
	}
}
