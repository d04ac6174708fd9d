using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Requests to the game server, whose base URL is the setting GAME_SERVER_URL
    /// (default http://127.0.0.1:5080/).
    /// </summary>
    public class WebServerConnecter : Singleton<WebServerConnecter>
    {
        public static string BaseUrl
        {
            get
            {
                string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                if (string.IsNullOrEmpty(url))
                {
                    url = "http://127.0.0.1:5080/";
                }
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>GET timestamp: {"status":true,"time":seconds since TimeManager.TimeZeroPoint}.</summary>
        public WWW GetTimeStamp()
        {
            return new WWW(BaseUrl + "timestamp");
        }
    }

    public class WebDataModel
    {
        [Serializable]
        public class TimestampModel
        {
            public bool status;
            public int time;
        }
    }

    /// <summary>
    /// The player's data kept by the game server.
    /// </summary>
    public class OnlineGameData
    {
        /// <summary>Asks the server to wipe this device's data (GET clear?id=device); no answer is awaited.</summary>
        public void ClearServerData()
        {
            new WWW(WebServerConnecter.BaseUrl + "clear?id=" + Uri.EscapeDataString(SystemInfo.deviceUniqueIdentifier));
        }
    }
}
