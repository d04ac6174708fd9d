using System;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// The game clock, aligned with the server: TimeStamp is seconds since TimeZeroPoint and keeps
    /// running in real time after it is set. Also controls the game speed (Time.timeScale).
    /// </summary>
    public class TimeManager : MonoBehaviour
    {
        /// <summary>Day zero of the server clock (the game server stand-in uses the same point, in UTC).</summary>
        public static readonly DateTime TimeZeroPoint = new DateTime(2015, 1, 1, 0, 0, 0);

        public static TimeManager Instance;

        private int timeStamp;
        private float timeStampSetAt;
        private bool paused;
        private float scaleBeforePause = 1f;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>Seconds since TimeZeroPoint, now.</summary>
        public int TimeStamp
        {
            get
            {
                return timeStamp + (int)(Time.unscaledTime - timeStampSetAt);
            }
            set
            {
                timeStamp = value;
                timeStampSetAt = Time.unscaledTime;
            }
        }

        public void SetTimeScale(float timeScale)
        {
            Time.timeScale = timeScale;
        }

        /// <summary>
        /// With toggle true, pauses a running game (keeping its speed) or resumes a paused one at that
        /// speed; FightView pauses and PauseView resumes with the same call.
        /// </summary>
        public void TogglePause(bool toggle)
        {
            if (!toggle)
            {
                return;
            }
            if (paused)
            {
                UnPause(scaleBeforePause);
            }
            else
            {
                scaleBeforePause = Time.timeScale;
                Time.timeScale = 0f;
                paused = true;
            }
        }

        /// <summary>Runs the game at the given speed (0 stops it).</summary>
        public void UnPause(float timeScale)
        {
            paused = false;
            Time.timeScale = timeScale;
        }
    }
}
