/*
 * Holds one notification as parsed from the server.
 */
using UnityEngine;

public class Notice{
    public string notificationId;
    public string title;
    public string content;
    public System.DateTime sendTime;
    public bool read;
    public bool deleted;
}
