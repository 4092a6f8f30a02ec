/*
 * Downloads a plain-text news file from AtlasManager.newsLink and builds the news list from it. On
 * Start it probes the URL with CheckConnection and, if it is reachable, runs CheckIfNewNews, which
 * finds the highest news number in the file and shows the two exclamation markers when that number
 * is above the one stored under latestNewsRead. StartAttemptToReadNews resets the list and runs
 * AttemptToReadNews, which probes again and then starts ReadNews. ReadNews turns the lines into
 * NGUI label and texture widgets under newsScrollPanel and has GUI_NewsSorter stack them.
 * ClearNews sets atNews to false, which ReadNews checks after every download, and destroys the
 * spawned widgets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

[Serializable]
public class GUI_News : MonoBehaviour
{
    public GameObject newsTextureObj;
    public string url;
    public GameObject newsTextLabelObj;
    public GameObject newsScrollPanel;
    /// <summary>
    /// Counts the widgets ReadNews creates and doubles as the index of the widget that following
    /// text lines are appended to; during ReadNews, index 0 holds newsTextLabelObj itself.
    /// </summary>
    public int numberOfNews;
    public GameObject menuExclamation;
    public GameObject newsExclamation;

    private GUI_NewsSorter newsSorter;
    /// <summary>
    /// Shared with CheckConnection, which only awaits this request, so each caller must assign a
    /// new request here before yielding on it.
    /// </summary>
    private WWW wwwCheck;
    private bool internetAvailable;
    /// <summary>
    /// Static, so the highest news number seen is kept across instances for the session;
    /// CheckIfNewNews only ever raises it, and DidReadLatestNews stores it.
    /// </summary>
    [NonSerialized]
    public static int latestNewsNo;

    public GUI_News()
    {
        url = "http://news.example/news/news.txt";
    }

    public IEnumerator Start()
    {
        url = AtlasManager.newsLink;
        newsSorter = (GUI_NewsSorter)newsScrollPanel.GetComponent(typeof(GUI_NewsSorter));

        wwwCheck = new WWW(url);

        // Waits for the probe to finish so internetAvailable is set before it is read.
        yield return StartCoroutine(CheckConnection());

        if (internetAvailable)
            StartCoroutine(CheckIfNewNews());
    }

    Vector2 nguiDisplaySize;

    /// <summary>
    /// Cleared by ClearNews so that a ReadNews still waiting on a download stops instead of adding
    /// widgets.
    /// </summary>
    bool atNews = false;

    public void StartAttemptToReadNews()
    {
        atNews = true;
        // Only drops the references; ClearNews is what destroys spawned widgets.
        newsSorter.newsWidgets.Clear();
        //reset the numberOfNews before reading
        numberOfNews = 0;

        StartCoroutine(AttemptToReadNews());
    }

    public IEnumerator AttemptToReadNews()
    {
        ((UILabel)newsTextLabelObj.GetComponent(typeof(UILabel))).text = "LOADING";

        wwwCheck = new WWW(url);

        yield return StartCoroutine(CheckConnection());

        if(internetAvailable)
        {
            if(atNews)
            {
                StartCoroutine(ReadNews());
                
                // Runs right after ReadNews is started, without waiting for it, so the latest
                // number is stored as read as soon as reading begins.
                DidReadLatestNews();
            }

        }
        else
            ((UILabel)newsTextLabelObj.GetComponent(typeof(UILabel))).text = "UNABLE TO CONNECT" + "\n" + "CHECK YOUR INTERNET CONNECTION";
    }

    //MARKS NEWEST READ
    public void DidReadLatestNews()
    {
        // Stores the static latestNewsNo, so only numbers CheckIfNewNews has already seen are
        // marked read; if it has not run, 0 is stored.
        SecuredPlayerPrefs.SetInt("latestNewsRead", latestNewsNo);
        menuExclamation.SetActive(false);
        newsExclamation.SetActive(false);
        
    }

    public IEnumerator ReadNews()
    {
        // Converts screen pixels to NGUI units: with activeHeight 720 on a 1440-pixel-high screen
        // the ratio is 0.5, so a 2560-wide screen gives a display width of 1280.
        float nGuiRatio = ((UIRoot)GameObject.Find("UI Root (2D)").GetComponent(typeof(UIRoot))).activeHeight * 1f / (Screen.height * 1f);
        nguiDisplaySize = new Vector2(Mathf.Ceil(Screen.width * 1f * nGuiRatio), Mathf.Ceil(Screen.height * 1f * nGuiRatio));

        // The header label becomes widget 0, the fixed anchor that PositionNews stacks the rest
        // below.
        newsSorter.newsWidgets.Add(newsTextLabelObj);

        // Starts at 0, so NEWS entries that come before a DISPLAY MAX NEWS line get no widget.
        int maxNumberOfNews = new int();

        WWW www = new WWW(url);

        yield return www;

        // The news screen may have been left while the file loaded.
        if (!atNews)
            yield break;

        if (www.error != null)
        {
            newsSorter.newsWidgets.Clear();
            ((UILabel)newsTextLabelObj.GetComponent(typeof(UILabel))).text = "UNABLE TO CONNECT" + "\n" + "CHECK YOUR INTERNET CONNECTION";
            yield break;
        }

        string newsText = www.text;

        List<string> fileLines = null;
        fileLines = newsText.Split(new[] { "\n"[0] }).ToList();

        foreach (var line in fileLines)
        {
            //first time, get the number of news that should be at maximum displayed
            if (line.IndexOf("DISPLAY MAX NEWS:") > -1)
            {
                // Tested before the NEWS check because this line also contains "NEWS: " and would
                // otherwise count as an entry; the rest of the line is parsed with the invariant
                // culture and rounded, and text that doesn't parse makes float.Parse throw, which
                // ends the coroutine.
                var maxNumberStr = line.Replace("DISPLAY MAX NEWS:", string.Empty);
                maxNumberOfNews = Mathf.RoundToInt(float.Parse(maxNumberStr, CultureInfo.InvariantCulture.NumberFormat));                
            }
            //all other lines
            else
            {
                //check if line starts with NEWS: (new line of news) or is part of it    
                if (line.IndexOf("NEWS: ") > -1)
                {
                    //increment with a new number of news
                    numberOfNews++;


                    //process one more line if number of news is lower than the max number of news to display
                    if (numberOfNews <= maxNumberOfNews)
                    {                    
                        // Each entry gets a fresh copy of the header label under the scroll panel;
                        // after the add it sits at index numberOfNews, so it receives the ". . ."
                        // and the text lines that follow. Past the limit no widget is added, so
                        // later text lines fail the Count check and are dropped.
                        GameObject newNews = NGUITools.AddChild(newsScrollPanel, newsTextLabelObj);
                        ((UILabel)newNews.GetComponent(typeof(UILabel))).text = string.Empty;
                        newsSorter.newsWidgets.Add(newNews);

                        if (newsSorter.newsWidgets.Count > numberOfNews)
                            ((UILabel)newsSorter.newsWidgets[numberOfNews].GetComponent(typeof(UILabel))).text += ". . .";
                    }
                }
                //If the line starts with something else, check if it is the text for an image
                else if (line.IndexOf("IMAGE:") > -1)
                {
                    var imageUrl = line.Replace("IMAGE:", string.Empty);

                    // Images after the display limit is reached are not downloaded.
                    if (numberOfNews <= maxNumberOfNews)
                    {
                        WWW wwwImage = new WWW(imageUrl);

                        yield return wwwImage;

                        if (!atNews)
                            yield break;

                        if (wwwImage.error != null)
                        {
                            // A failed image is logged and skipped, and no widgets are added for
                            // it.
                            Debug.LogError("www load image error at URL: " + imageUrl);
                            Debug.LogError(wwwImage.error);
                        }
                        else
                        {
                            if (atNews)
                            {
                                // Each image adds three widgets (a label, the picture and a label
                                // for text under it) and raises both counters once per widget, so
                                // the number of NEWS entries still allowed is unchanged. With a
                                // limit of 2 after the first entry, the widgets land at indexes 2,
                                // 3 and 4 and the counters end at 4 and 5.
                                numberOfNews++;
                                maxNumberOfNews++;

                                //Add a new item to read text under the picture, but do not add the text of "..."
                                GameObject newNews = NGUITools.AddChild(newsScrollPanel, newsTextLabelObj);
                                ((UILabel)newNews.GetComponent(typeof(UILabel))).text = string.Empty;
                                newsSorter.newsWidgets.Add(newNews);
                                

                                numberOfNews++;
                                maxNumberOfNews++;

                                GameObject newImage = NGUITools.AddChild(newsScrollPanel, newsTextureObj);
                                newsSorter.newsWidgets.Add(newImage);

                                // LoadImageIntoTexture resizes this 4x4 texture to the downloaded
                                // image.
                                Texture2D loadedTexture = new Texture2D(4, 4, TextureFormat.ARGB32, false);

                                wwwImage.LoadImageIntoTexture(loadedTexture);

                                if (newsSorter.newsWidgets.Count > numberOfNews)
                                {
                                    ((UITexture)newsSorter.newsWidgets[numberOfNews].GetComponent(typeof(UITexture))).mainTexture = loadedTexture;

                                    // Width is the display width less one sixth, and height keeps
                                    // the image's aspect ratio: on a 1200-unit display a 2:1 image
                                    // becomes 1000 by 500.
                                    float aRatio = loadedTexture.width * 1f / (loadedTexture.height * 1f);

                                    ((UIWidget)newsSorter.newsWidgets[numberOfNews].GetComponent(typeof(UIWidget))).width = (int)(nguiDisplaySize.x - nguiDisplaySize.x / 6);
                                    ((UIWidget)newsSorter.newsWidgets[numberOfNews].GetComponent(typeof(UIWidget))).height = Mathf.RoundToInt((nguiDisplaySize.x - nguiDisplaySize.x / 6) / aRatio);

                                    loadedTexture = null;
                                    UnityEngine.Object.Destroy(loadedTexture);


                                    numberOfNews++;
                                    maxNumberOfNews++;

                                    //Add a new item to read text under the picture, but do not add the text of "..."
                                    GameObject newNews2 = NGUITools.AddChild(newsScrollPanel, newsTextLabelObj);
                                    ((UILabel)newNews2.GetComponent(typeof(UILabel))).text = string.Empty;
                                    newsSorter.newsWidgets.Add(newNews2);

                                    // Restacks after each picture so that later widgets start
                                    // below its new height.
                                    newsSorter.PositionNews();
                                }
                            }
                        }
                    }
                }
                //else is normal text for news
                else
                {
                    // Lines past the display limit fail this check because no widget exists at
                    // numberOfNews; lines before the first entry land on widget 0, whose text is
                    // overwritten at the end.
                    if (newsSorter.newsWidgets.Count > numberOfNews)
                    {
                        if (atNews)
                        {
                            ((UILabel)newsSorter.newsWidgets[numberOfNews].GetComponent(typeof(UILabel))).text += "\n" + line;
                            // Restacks after every appended line because the label grows with it.
                            newsSorter.PositionNews();
                        }
                    }
                }
            }
            

        }

        // Only widget 0 left means that no entry was shown.
        if (newsSorter.newsWidgets.Count > 1)
            ((UILabel)newsTextLabelObj.GetComponent(typeof(UILabel))).text = "NEWS";
        else
            ((UILabel)newsTextLabelObj.GetComponent(typeof(UILabel))).text = "THERE ARE CURRENTLY NO NEWS UPDATES";
    }

    

    public void StartCheckNewNewsCoroutine()
    {
        StartCoroutine(CheckIfNewNews());
    }

    /// <summary>
    /// Downloads the file independently of ReadNews; a failed download leaves the markers as they
    /// are.
    /// </summary>
    public IEnumerator CheckIfNewNews()
    {
        WWW www = new WWW(url);

        yield return www;

        if (www.error != null)
            yield break;

        string newsText = www.text;

        List<string> fileLines = null;
        fileLines = newsText.Split(new[] { "\n"[0] }).ToList();

        foreach (var line in fileLines)
        {
            //check if line starts with NEWS: (new line of news) or is part of it    
            if (line.IndexOf("NEWS: ") > -1)
            {
                //if yes, get the last ":" where the news number starts, and substring it to the end                
                int breakPos = line.LastIndexOf(":");
                // Takes everything after the last colon as the number: "NEWS: 12" gives " 12",
                // which parses to 12; a line with nothing numeric there makes float.Parse throw.
                var thisNewsNoString = line.Substring(breakPos + 1);

                //parse to int to compare numbers
                int thisNewsNo = Mathf.RoundToInt(float.Parse(thisNewsNoString, CultureInfo.InvariantCulture.NumberFormat));
                //if newsnumber is higher than stored number, update
                if (thisNewsNo > latestNewsNo)
                    latestNewsNo = thisNewsNo;
            }
        }
        //Compare latestReadNews with storedValue
        if (SecuredPlayerPrefs.GetInt("latestNewsRead", 0) < latestNewsNo)
        {
            // The default of 0 means that, on a first run, any entry number above 0 shows the
            // markers.
            menuExclamation.SetActive(true);
            newsExclamation.SetActive(true);
        }
        else
        {
            menuExclamation.SetActive(false);
            newsExclamation.SetActive(false);
        }
    }

    public  void SetMenuExclamation()
    {
        // Plays the marker tween forward while the menu is in the news state, and in reverse
        // otherwise.
        if (GUI_Control.menuState == (int)MenuStates.MENUSTATE.NEWS)
        {
            ((UIPlayTween)menuExclamation.GetComponent(typeof(UIPlayTween))).Play(true);
        }
        else
        {
            ((UIPlayTween)menuExclamation.GetComponent(typeof(UIPlayTween))).Play(false);
        }
    }

    public void ClearNews()
    {
        // Set first so that any running ReadNews stops at its next check instead of adding to the
        // list being cleared.
        atNews = false;

        int count = newsSorter.newsWidgets.Count;

        // Stops above index 0 so the header label, which is newsTextLabelObj itself and not a
        // spawned copy, is never destroyed.
        for (int i = count - 1; i > 0; i--)
        {
            var obj = newsSorter.newsWidgets[i];
            newsSorter.newsWidgets[i] = null;
            // A news picture's loaded texture goes with its widget.
            UITexture newsTexture = (UITexture)obj.GetComponent(typeof(UITexture));
            // Label widgets have no UITexture, so only picture widgets take this branch.
            if (newsTexture != null)
                UnityEngine.Object.Destroy(newsTexture.mainTexture);
            UnityEngine.Object.Destroy(obj);
        }

        newsSorter.newsWidgets.Clear();

        //reset the numberOfNews before reading
        numberOfNews = 0;
    }

    public IEnumerator CheckConnection()
    {
        yield return wwwCheck;

        // Any request error, including an unreachable host, counts as no internet.
        if (wwwCheck.error != null)
            internetAvailable = false;
        else
            internetAvailable = true;
    }
}
