// Stand-in for the social sharing service's manager object: it signs in at once, keeps what was
// posted (image and caption), and allows one post a day to each network; when each network last
// took a post is kept in the save ("sharedAt" and the network, minutes of the clock), so the day
// outlasts the program.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    public class Post { public string network, caption; public Texture image; }

    public List<Post> posts = new List<Post>();
    public string caption = "Defending the coast!";
    public Texture2D image;

    GameObject Game { get { return GameObject.Find("GUI_Control"); } }

    static int Now { get { return (int)(DateTime.UtcNow - DateTime.UnixEpoch).TotalMinutes; } }

    // Hours left until the network takes another post, 0 when it does.
    int HoursLeft(string network)
    {
        if (!SecuredPlayerPrefs.HasKey("sharedAt" + network)) return 0;
        int minutes = SecuredPlayerPrefs.GetInt("sharedAt" + network) + 24 * 60 - Now;
        return minutes > 0 ? Mathf.CeilToInt(minutes / 60f) : 0;
    }

    void SignedIn(string network, string askForPost)
    {
        int hours = HoursLeft(network);
        if (hours > 0) { Game.SendMessage("SharingLock" + network, hours); return; }
        Game.SendMessage("SetShareImage", image);
        Game.SendMessage("SetShareCaption", caption);
        Game.SendMessage(askForPost);
    }

    bool Posted(string network)
    {
        int hours = HoursLeft(network);
        if (hours > 0) { Game.SendMessage("SharingLock" + network, hours); return false; }
        posts.Add(new Post { network = network, caption = caption, image = image });
        SecuredPlayerPrefs.SetInt("sharedAt" + network, Now);
        SecuredPlayerPrefs.Save();
        return true;
    }

    public void WaitForFBAuthorization() { SignedIn("Fb", "AskForFBPost"); }
    public void WaitForTwtAuthorization() { SignedIn("Twt", "AskForTwtPost"); }
    public void PostImageToFB() { if (Posted("Fb")) Game.SendMessage("FBPostSuccessful"); }
    public void PostImageToTwt() { if (Posted("Twt")) Game.SendMessage("TwtPostSuccessful"); }
    public void PostImageToInstagram() { if (Posted("Insta")) Game.SendMessage("InstaPostSuccessful"); }
}
