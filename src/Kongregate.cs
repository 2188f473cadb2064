/*
 * Connects the game to the hosting web portal. On first load it asks the page script to start the
 * portal API, and the page replies through OnKongregateAPILoaded with the player's id, name and
 * token. LevelWon pushes the completed-level count to the portal's stats. Outside the web player,
 * no portal call is made and LevelWon only logs.
 */
using System;
using UnityEngine;

public class Kongregate : PersistentSingletonMonoBehaviour<Kongregate>
{
    private string username = "Guest";
    private int userId;
    private string gameAuthToken = string.Empty;

    private bool isKongregate;	// true if the game is playing on Kongregate servers

    /// <summary>
    /// The script calls initAPI only when the page defines kongregateUnitySupport. Otherwise the
    /// callback never arrives and the Guest defaults stay. The method name in the script string
    /// must match the callback method below.
    /// </summary>
    protected override void OnFirstLoad()
    {
        base.OnFirstLoad();

        // Check to see if the game is playing on Kongregate Web Player
        if (Application.isWebPlayer) Application.ExternalEval("if(typeof(kongregateUnitySupport) != 'undefined'){ kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');};");
    }

    // Receives the Kongregate user data
    private void OnKongregateAPILoaded(string userInfoString)
    {
        // This function is called after Kongregate user data has been recieved.
        // userInfoString is in the format of: "%player_id|%player_name|%url_encoded_game_auth_token"
        isKongregate = true;	// We set isKongregate to true only if Kongregate user data is successfully recieved.
        // The string is split on '|' into the three fields read below. Fewer fields, or a
        // non-numeric first field, makes these lines throw.
        var userInfoParams = userInfoString.Split('|');
        userId = int.Parse(userInfoParams[0]);	// This is the logged in user's player id on Kongregate.
        username = userInfoParams[1];			// This is the logged in user's username on Kongregate.
        gameAuthToken = userInfoParams[2];		// This is the game authentication token.
    }

    // Submits the number of completed levels to the Kongregate stats
    public void LevelWon(int levelDoneAmount)
    {
        Debug.Log("Submit score: " + levelDoneAmount);
        if (Application.isWebPlayer) Application.ExternalCall("kongregate.stats.submit", "level", levelDoneAmount);
    }
}
