/*
 * Schedules three local reminders, at 15 minutes, 4 hours and 24 hours, whenever the app loses
 * focus or this component is destroyed. Each reminder has a fixed id, and each one is cancelled by
 * id before it is sent again. MainGameController cancels them when the app resumes.
 */
using UnityEngine;
using Dordevel;

public class NotifacationController : MonoBehaviour
{
    [SerializeField]
    Texture2D notificationIcoTexture2D;

    /// <summary>
    /// The delays are in seconds: 900 is 15 × 60, 14400 is 4 × 3600 and 86400 is 24 × 3600.
    /// </summary>
    private long delayTimeInSecForEvery15min = 900;
    private long delayTimeInSecForEvery4Hour = 14400;
    private long delayTimeInSecForEvery24Hour = 86400;

    void OnDestroy()
    {
        AllNotificationActivation();
    }
    void OnApplicationFocus(bool hasFocus)
    {
        if (!hasFocus)
            AllNotificationActivation();
    }

    void AllNotificationActivation()
    {
        After15Minutes();
        After4Hour();
        After24Hour();
    }


    public void After15Minutes()
    {
        SetNotification(2, delayTimeInSecForEvery15min, "notification_text1");

    }

    public void After4Hour()
    {
        SetNotification(0, delayTimeInSecForEvery4Hour, "notification_text2");
    }

    public void After24Hour()
    {
        SetNotification(1, delayTimeInSecForEvery24Hour, "notification_text3");
    }

    private void SetNotification(int id, long time, string textLocalizeKey)
    {
        // Cancelling the id first means repeated focus losses replace the pending reminder instead
        // of stacking copies under the same id.
        LocalNotification.CancelNotification(id);
        LocalNotification.SendNotification(id, time, Localizator.Translate("notification_title"), Localizator.Translate(textLocalizeKey)
            , LocalNotification.AndroidSmallIcon.Cat, notificationIcoTexture2D);
    }
}
