/*
 * Schedules the free-gift reminder on the phone, the given minutes from now in UTC.
 */
using UnityEngine;

public class NotificationControl : MonoBehaviour
{
    public static void CallNotiOpenBox(int minutes)
    {
        Phone.LocalNotifications.Schedule("Your free gift is ready", System.DateTime.UtcNow.AddMinutes(minutes));
    }
}
