/*
 * Talks to the online leaderboard service. SendRequest posts the named method with the game's key,
 * its game id and the request's name/value pairs to the service URL, and calls back with whether
 * it succeeded, the answer and the error. A failed request, or an answer that is an error
 * element, is no success.
 */
using System.Collections;
using UnityEngine;

public class ScoreoidManager : SingletonMonoBehaviour<ScoreoidManager>
{
    public delegate void RequestCallback(bool success, string result, string error);

    [SerializeField]
    private string url = "https://api.scoreoid.com/v1/";
    [SerializeField]
    private string apiKey;
    [SerializeField]
    private string gameId;

    public void SendRequest(string method, RequestCallback callback, params string[] nameValuePairs)
    {
        StartCoroutine(Request(method, callback, nameValuePairs));
    }

    private IEnumerator Request(string method, RequestCallback callback, string[] nameValuePairs)
    {
        var form = new WWWForm();
        form.AddField("api_key", apiKey);
        form.AddField("game_id", gameId);
        for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
        {
            form.AddField(nameValuePairs[i], nameValuePairs[i + 1]);
        }

        var www = new WWW(url + method, form);
        yield return www;

        var error = www.error;
        if (string.IsNullOrEmpty(error) && www.text.TrimStart().StartsWith("<error"))
        {
            error = www.text;
        }
        callback(string.IsNullOrEmpty(error), www.text, error);
    }
}
