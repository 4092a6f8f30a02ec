// Stand-in for the social sharing service's manager object: it signs in at once, keeps what was
// posted (image and caption) and when, and allows one post a day to each network.
using System.Collections.Generic;
using UnityEngine;

public class SocialManager : MonoBehaviour
{
    public class Post { public string network, caption; public Texture image; public float at; }

    public List<Post> posts = new List<Post>();
    public string caption = "Defending the coast!";
    public Texture2D image;

    GameObject Game { get { return GameObject.Find("GUI_Control"); } }

    // Hours left until the network takes another post, 0 when it does.
    int HoursLeft(string network)
    {
        foreach (Post p in posts)
            if (p.network == network && Time.realtimeSinceStartup - p.at < 24 * 3600)
                return Mathf.CeilToInt((24 * 3600 - (Time.realtimeSinceStartup - p.at)) / 3600);
        return 0;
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
        posts.Add(new Post { network = network, caption = caption, image = image, at = Time.realtimeSinceStartup });
        return true;
    }

    public void WaitForFBAuthorization() { SignedIn("Fb", "AskForFBPost"); }
    public void WaitForTwtAuthorization() { SignedIn("Twt", "AskForTwtPost"); }
    public void PostImageToFB() { if (Posted("Fb")) Game.SendMessage("FBPostSuccessful"); }
    public void PostImageToTwt() { if (Posted("Twt")) Game.SendMessage("TwtPostSuccessful"); }
    public void PostImageToInstagram() { if (Posted("Insta")) Game.SendMessage("InstaPostSuccessful"); }
}
