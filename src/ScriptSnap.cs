/*
 * Pages a horizontal ScrollRect's content one element at a time with next and previous buttons.
 * Start collects the children of the first child's first child as pages and finds the buttons, and
 * stations holds the content x position for each page index. Next and Previous step
 * buttonPressCounter, lock both buttons and tween the content to that station through
 * Helper.SmoothMove. Its callback, AfterSnapping, unlocks the buttons and hides whichever one
 * would leave the range. OnEnable returns to the first page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScriptSnap : MonoBehaviour
{

    /// <summary>
    /// Start appends the container's children, so any entries already present remain before them.
    /// </summary>
    public List<GameObject> elements;

    /// <summary>
    /// Content x position per page; it needs an entry for every index from 0 to the last page.
    /// </summary>
    public List<float> stations;


    public float duration = 0.7f;

    float elementWidth;
    float scrollWidth;

    float containerPos;
    RectTransform containerRect;

    public float minimumVelocity;

    ScrollRect scrollRect;

    GameObject nextBtn;
    GameObject prevBtn;

    int buttonPressCounter;  //this is counter to determine how much button have been clicked.

    void Start()
    {
        //get the scroll rect component
        scrollRect = GetComponent<ScrollRect>();

        // Nothing is set up for a vertical ScrollRect, and OnEnable then does nothing because
        // containerRect stays null.
        if (scrollRect.horizontal)
        {
            //get the container recttransform
            containerRect = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();


            //define the elements 
            for (int i = 0; i < (transform.GetChild(0).GetChild(0)).transform.childCount; i++)
            {
                elements.Add((transform.GetChild(0).GetChild(0)).transform.GetChild(i).gameObject);
            }

            nextBtn = transform.FindChild("nextButton").gameObject;
            prevBtn = transform.FindChild("prevButton").gameObject;

            prevBtn.SetActive(false);

            //get the scroll width by removing the sidepadding
            scrollWidth = ((transform.GetChild(0).GetChild(0)).GetComponent<RectTransform>().sizeDelta.x) - (transform.GetChild(0).GetChild(0).GetComponent<HorizontalLayoutGroup>().padding.right + transform.GetChild(0).GetChild(0).GetComponent<HorizontalLayoutGroup>().padding.left) - elementWidth;

            //get the element width by dividing the scroll width by the total number of elements
            elementWidth = scrollWidth / elements.Count;
        }

    }
    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable containerRect is still null
        // and this reset is skipped; later enables jump back to page 0.
        if (containerRect)
        {

            containerRect.anchoredPosition = new Vector2(stations[0], containerRect.anchoredPosition.y);

            prevBtn.SetActive(false);

            nextBtn.SetActive(true);
            nextBtn.GetComponent<Button>().interactable = true;

            buttonPressCounter = 0;
        }
    }

    public void Next()
    {        
        SoundManager.instance.PlayThisSound("ButtonClick");
        // Both buttons stay disabled until the move ends, so a second press cannot start another
        // move or change the index mid-move.
        nextBtn.GetComponent<Button>().interactable = false;
        prevBtn.GetComponent<Button>().interactable = false;


        buttonPressCounter++;

        StartCoroutine(Helper.SmoothMove(containerRect, containerRect.anchoredPosition3D, new Vector3(stations[buttonPressCounter], containerRect.anchoredPosition3D.y, containerRect.anchoredPosition3D.z), duration,
        new List<Action>() { () => { AfterSnapping(); } }
        )
    );        
	}

	void AfterSnapping()
	{
        
		nextBtn.GetComponent<Button> ().interactable = true;
		prevBtn.GetComponent<Button> ().interactable = true;

		// With three pages, page 0 hides previous, page 2 hides next, and page 1 shows both.
		if (buttonPressCounter > 0)
		{			
			prevBtn.SetActive (true);
		}
		else
		{			
             prevBtn.SetActive (false);
		}

		if (buttonPressCounter == elements.Count - 1)
		{            
			nextBtn.SetActive (false);
		}
		else
		{            
             nextBtn.SetActive (true);
		}
	}

    public void Previous()
    {      
        SoundManager.instance.PlayThisSound("ButtonClick");
		nextBtn.GetComponent<Button>().interactable = false;
		prevBtn.GetComponent<Button>().interactable = false;

        // The previous button is hidden at page 0, which keeps the index from going negative.
        buttonPressCounter--;

        StartCoroutine(Helper.SmoothMove(containerRect, containerRect.anchoredPosition3D, new Vector3(stations[buttonPressCounter], containerRect.anchoredPosition3D.y, containerRect.anchoredPosition3D.z), duration,
        new List<Action>() { () => { AfterSnapping(); } }
        )
    );
    }

    IEnumerator PreviousNext()
    {
        float elapsed = 0.0f;
        while (elapsed < duration)
        {

            // Lerping from the already moved position with a rising t eases the motion out, and
            // the line after the loop puts the content exactly on the station.
            containerRect.anchoredPosition = UnityEngine.Vector2.Lerp(containerRect.anchoredPosition,
                                                                      new Vector2(stations[buttonPressCounter], containerRect.anchoredPosition.y),
                                                                      elapsed / duration);

            elapsed += Time.deltaTime;
            yield return null;
        }
        containerRect.anchoredPosition3D = new Vector2(stations[buttonPressCounter], containerRect.anchoredPosition.y);
        yield return null;

        // Same button rules as AfterSnapping.
        nextBtn.GetComponent<Button>().interactable = true;
        prevBtn.GetComponent<Button>().interactable = true;

        if (buttonPressCounter > 0)
        {
            prevBtn.SetActive(true);
        }
        else
        {
            prevBtn.SetActive(false);
        }

        if (buttonPressCounter == elements.Count - 1)
        {
            nextBtn.SetActive(false);
        }
        else
        {
            nextBtn.SetActive(true);
        }

        yield return null;
    }
}
