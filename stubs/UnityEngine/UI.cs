// Stands in for the Unity engine: the UI components, pointer events and the ad service.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    /// <summary>No ad service is reached: every ad is ready, is printed when shown and reports Finished, or the result that the AD_RESULT setting names.</summary>
    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions options = null)
        {
            Console.WriteLine("Ad shown: " + placementId);
            options?.resultCallback?.Invoke(Enum.TryParse(Environment.GetEnvironmentVariable("AD_RESULT"), out ShowResult result) ? result : ShowResult.Finished);
        }
    }
}
