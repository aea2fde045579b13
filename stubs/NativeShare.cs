// Stand-in for a share-sheet plug-in: logs what it would share.
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject)
    {
        Debug.Log("NativeShare: body \"" + body + "\", file \"" + filePath + "\", url \"" + url + "\", subject \"" + subject + "\"");
    }
}
