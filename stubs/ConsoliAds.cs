// Stand-in for the ConsoliAds ad service: it shows no ad and notes that the banner is hidden.
public class ConsoliAds
{
	public static ConsoliAds Instance = new ConsoliAds ();
	public bool bannerHidden;

	public void HideBanner () { bannerHidden = true; }
}
