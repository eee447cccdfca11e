// Stand-in for the ad SDK's consent store: consent counts as set once a caller records it,
// kept in PlayerPrefs.
using UnityEngine;

public class Advertisements
{
    public static Advertisements Instance { get; } = new Advertisements();

    public void SetUserConsent(bool accept) => PlayerPrefs.SetInt("UserConsentWasSet", 1);

    public bool UserConsentWasSet() => PlayerPrefs.GetInt("UserConsentWasSet") == 1;
}
