// Stand-in for the in-app billing service's manager object. It answers unpaid: the purchase
// fails. Only a test's own call sets `pays`; then it answers as the store would for the package.
using UnityEngine;

public class UnibillManager : MonoBehaviour
{
    // Set only by a test's own call: no start, setting or scene makes the store pay.
    public static bool pays;

    // The store's products, by package index: coin packs, repair-kit packs, the coin doubler, the duel.
    static readonly int[] coinPacks = { 1000, 5000, 20000 };
    static readonly int[] kitPacks = { 5, 20 };

    public void InitiatePurchase(int packageIndex)
    {
        GameObject gc = GameObject.Find("GUI_Control");
        if (!pays) gc.SendMessage("PurchaseFailed");
        else if (packageIndex < coinPacks.Length) gc.SendMessage("IncreaseCoinsFromInApp", coinPacks[packageIndex]);
        else if (packageIndex < coinPacks.Length + kitPacks.Length) gc.SendMessage("IncreaseRepairKitsFromInApp", kitPacks[packageIndex - coinPacks.Length]);
        else if (packageIndex == 5) gc.SendMessage("PurchasedCoinDoubler");
        else if (packageIndex == 6) gc.SendMessage("Purchased2PGame");
        else gc.SendMessage("PurchaseFailed");
    }
}
