/*
 * Runs a swipeable comic. Each frame it keeps only the page at the scroll's current screen
 * animating and disables the rest, and it tells a page when that page becomes current. It also
 * reports page views and skips as analytics events. The pages are the ComicsPage children found at
 * Start, and their indexes must line up with the scroll screens and with the backgrounds and
 * foregrounds arrays.
 */
using UnityEngine;
using System.Collections;

public class PageAnimationController : MonoBehaviour {

    private ComicsPage[] pages;

    public Animator[] backgrounds;
    public Animator[] foregrounds;
   
	 

	// Use this for initialization
	void Start () {
        pages = gameObject.GetComponentsInChildren<ComicsPage>();
    }
	


    private bool isMetricActionPerformed;
    private bool isComicsSkipped;

    private IEnumerator metricAction(int page)
    {
        while (!isMetricActionPerformed)
        {
            yield return new WaitForEndOfFrame();
            string eventString = "comics_slide_" + (page.ToString());
            AppMetrica.Instance.ReportEvent(eventString);
            Debug.Log(eventString);
            isMetricActionPerformed = true;
        }
    }

    public IEnumerator comicsSkipped()
    {
        while (!isComicsSkipped)
        {
            yield return new WaitForEndOfFrame();
            // With five pages, screens 0 to 3 report a skip and screen 4 reports the end.
            if (currentScreenIndex < pages.Length - 1) AppMetrica.Instance.ReportEvent("comics_skip");
            else AppMetrica.Instance.ReportEvent("comics_ended");
            isComicsSkipped = true;
        }
    }

    public HorizontalScrollSnap hScroll;

    private bool bFirstNotify = true;

    int currentScreenIndex;
	// Update is called once per frame
	void Update () {

        if (bFirstNotify)
        {
            bFirstNotify = false;
            currentScreenIndex = hScroll.CurrentScreen();
            pages[currentScreenIndex].notifyPageAppear();
        }

        for (int i = 0; i < pages.Length; i++)
        {

            

            if (i == hScroll.CurrentScreen())
            {
                // A new coroutine starts every frame, but only one that finds
                // isMetricActionPerformed false reports. On a page change the flag is reset after
                // this call, so the next frame's coroutine reports the new zero-based index once;
                // the first screen sends "comics_slide_0".
                StartCoroutine(metricAction(hScroll.CurrentScreen()));

                if (i != currentScreenIndex) {
                    isMetricActionPerformed = false;
                    pages[i].notifyPageAppear();
					currentScreenIndex = i;
                }

				backgrounds[i].enabled = true;
				foregrounds[i].enabled = true;

				pages [i].animate ();
                

                
            }
            else
            {
               
                backgrounds[i].enabled = false;
                foregrounds[i].enabled = false;

                pages[i].disable();
            }
            
        }
        
    }

}
