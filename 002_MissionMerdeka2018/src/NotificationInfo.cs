/*
 * Text and optional time of day for one notification, found by id.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class NotificationInfo
{
    public NotificationId id;
    public string title;
    public string message;
    public bool hasPreferredTime;
    public DateTime preferredTime;
}
