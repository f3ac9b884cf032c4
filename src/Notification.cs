/*
 * Schedules a device notification at one of three slot hours through static calls on an Android
 * Java class, and records its fire time in GameControll.gamedata.datetime_LastNotification, saved
 * with Data.Save. setNotification() refreshes the on/off flag and skips when a notification is
 * already stored for the day a new one would fire. changeNotificationOn() makes the same random
 * pick of an upcoming slot without those checks. cancelNotification() clears a pending stored time
 * before cancelling on the native side.
 */
using UnityEngine;
using System;

public class Notification : MonoBehaviour
{
    /// <summary>
    /// Slot hours on the 24-hour clock of DateTime.Now; the slot choice below relies on Morning
    /// &lt; AfterNoon &lt; Evening.
    /// </summary>
    private int Morning = 8;
    private int AfterNoon = 12;
    private int Evening = 19;
    private string label = "niwaniwa";

    public void setNotification()
    {
        Data.UpdateGamedataNotificationOn();

        if (GameControll.gamedata.NotificationOn)
        {
            DateTime now = DateTime.Now;

            // Only calendar dates are compared, so a stored 12:00 already blocks a new 19:00 on
            // that same day.
            DateTime gamedata_notification = new DateTime(GameControll.gamedata.datetime_LastNotification.Year,
                                                          GameControll.gamedata.datetime_LastNotification.Month,
                                                          GameControll.gamedata.datetime_LastNotification.Day);

            DateTime now_calcHour = new DateTime(now.Year,
                                                 now.Month,
                                                 now.Day);

            // From Evening onwards every remaining slot falls tomorrow, so the compared date moves
            // one day ahead to match the date a new notification would carry.
            if (now.Hour >= Evening)
            {
                now_calcHour = now_calcHour.AddDays(1);
            }

            // 既に通知されていた場合は何もしない（ゲーム内時間と通知される実時間が間に合わない為、対策しておく）
            if (gamedata_notification != now_calcHour)
            {
                int hour;

                // Random.Range with ints excludes the upper bound, so Range(0, 3) gives 0, 1 or 2,
                // one chance in three per slot.
                if (now.Hour < Morning)
                {
                    hour = UnityEngine.Random.Range(0, 3);

                    if (hour == 0)
                    {
                        setNotification(Morning);
                    }
                    else if (hour == 1)
                    {
                        setNotification(AfterNoon);
                    }
                    else
                    {
                        setNotification(Evening);
                    }
                }
                else if (now.Hour < AfterNoon)
                {
                    // Morning has passed, so Range(1, 3) yields only 1 or 2, choosing AfterNoon or
                    // Evening.
                    hour = UnityEngine.Random.Range(1, 3);

                    if (hour == 1)
                    {
                        setNotification(AfterNoon);
                    }
                    else
                    {
                        setNotification(Evening);
                    }
                }
                else if (now.Hour < Evening)
                {
                    setNotification(Evening);
                }
                else
                {
                    // From 19:00 on, the delay formula rolls every slot to the next day, so any of
                    // the three may be chosen.
                    hour = UnityEngine.Random.Range(0, 3);

                    if (hour == 0)
                    {
                        setNotification(Morning);
                    }
                    else if (hour == 1)
                    {
                        setNotification(AfterNoon);
                    }
                    else
                    {
                        setNotification(Evening);
                    }
                }
            }
        }
    }

    // 指定した時刻に通知する
    private void setNotification(int Hour)
    {
        DateTime now = DateTime.Now;

        // Whole hours ahead are (23 + Hour - now.Hour) % 24 + 1, minus the minutes, seconds and
        // milliseconds already gone. At 10:30 for Hour 12: 2 h = 120 - 30 = 90 min = 5,400,000 ms.
        // At 20:15 for Hour 8: 12 h - 15 min = 42,300,000 ms. With these slot hours the hour term
        // is 1 to 24, so ms lies between 1 ms and 24 h.
        int ms = ((((23 + Hour - now.Hour) % 24 + 1) * 60 - now.Minute) * 60 - now.Second) * 1000 - now.Millisecond;

        // すでに指定時刻を（一日を超えて）過ぎている場合はそのまま送らない
        if (0 < ms)
        {
            using (AndroidJavaClass jc_notify = new AndroidJavaClass("com.unity3d.player.myUnityPlayerNativeActivity"))
            {
                jc_notify.CallStatic("setNotification", ms.ToString());
            }

            // Stored as the absolute fire time, whose date setNotification() compares against.
            GameControll.gamedata.datetime_LastNotification = now.AddMilliseconds(ms);

            Data.Save();
        }
    }

    /// <summary>
    /// Same slot choice as setNotification(), but it neither refreshes the on/off flag nor checks
    /// the stored date, so it schedules on every call.
    /// </summary>
    public void changeNotificationOn()
    {
        DateTime now = DateTime.Now;

        int hour;

        if (now.Hour < Morning)
        {
            hour = UnityEngine.Random.Range(0, 3);

            if (hour == 0)
            {
                NotificationOn(Morning);
            }
            else if (hour == 1)
            {
                NotificationOn(AfterNoon);
            }
            else
            {
                NotificationOn(Evening);
            }
        }
        else if (now.Hour < AfterNoon)
        {
            hour = UnityEngine.Random.Range(1, 3);

            if (hour == 1)
            {
                NotificationOn(AfterNoon);
            }
            else
            {
                NotificationOn(Evening);
            }
        }
        else if (now.Hour < Evening)
        {
            NotificationOn(Evening);
        }
        else
        {
            hour = UnityEngine.Random.Range(0, 3);

            if (hour == 0)
            {
                NotificationOn(Morning);
            }
            else if (hour == 1)
            {
                NotificationOn(AfterNoon);
            }
            else
            {
                NotificationOn(Evening);
            }
        }
    }

    // 通知変更時に送る用
    private void NotificationOn(int Hour)
    {
        DateTime now = DateTime.Now;

        int ms = ((((23 + Hour - now.Hour) % 24 + 1) * 60 - now.Minute) * 60 - now.Second) * 1000 - now.Millisecond;

        // すでに指定時刻を（一日を超えて）過ぎている場合はそのまま送らない
        if (0 < ms)
        {
            using (AndroidJavaClass jc_notify = new AndroidJavaClass("com.unity3d.player.myUnityPlayerNativeActivity"))
            {
                jc_notify.CallStatic("NotificationOn", ms.ToString());
            }

            GameControll.gamedata.datetime_LastNotification = now.AddMilliseconds(ms);

            Data.Save();
        }
    }

    // ネイティブの Notification 処理を呼び出す
    public void cancelNotification()
    {
        // 通知日時がプレイ日時を超えている場合は念のため通知情報を削除しておく
        DateTime now = DateTime.Now;
        // A stored time later than now means a notification is still pending. Resetting it to the
        // default DateTime makes the next setNotification() date check differ, so that call
        // schedules again.
        if (now < GameControll.gamedata.datetime_LastNotification)
        {
            GameControll.gamedata.datetime_LastNotification = new DateTime();

            Data.Save();
        }

        using (AndroidJavaClass jc_notify = new AndroidJavaClass("com.unity3d.player.myUnityPlayerNativeActivity"))
        {
            jc_notify.CallStatic("cancelNotification");
        }
    }

    private void setFelloLocalNotification(int ms, string text)
    {

    }

    public bool getNotificationsEnabled()
    {
        return false;
    }
}
