using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Small helpers shared by the views.
    /// </summary>
    public static class Utility
    {
        /// <summary>Screen width over height, set by the framework at start.</summary>
        public static float DeviceAspect;

        /// <summary>Seconds as "HH:MM:SS" (negative counts as 0).</summary>
        public static string GetFormatTime(int seconds)
        {
            if (seconds < 0)
            {
                seconds = 0;
            }
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
        }

        /// <summary>World x of the main camera's left (x) and right (y) edges.</summary>
        public static Vector2 GetScreenWidthLimit()
        {
            Camera camera = Camera.main;
            float halfWidth = camera.orthographicSize * camera.aspect;
            float centre = camera.transform.position.x;
            return new Vector2(centre - halfWidth, centre + halfWidth);
        }

        /// <summary>Opens the game's page in the store.</summary>
        public static void RateUs()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }

        /// <summary>"major.minor.patch" as major*10000 + minor*100 + patch (e.g. "1.2.3" is 10203).</summary>
        public static int VersionNameToVersionCode(string versionName)
        {
            int code = 0;
            string[] parts = versionName.Split('.');
            for (int i = 0; i < 3; i++)
            {
                int part = 0;
                if (i < parts.Length)
                {
                    int.TryParse(parts[i], out part);
                }
                code = code * 100 + part;
            }
            return code;
        }
    }

    public static class UTools
    {
        private static Material grayMaterial;

        /// <summary>Greys out (or restores) every Image under root, root included.</summary>
        public static void GrayImage(Transform root, bool gray)
        {
            if (grayMaterial == null)
            {
                grayMaterial = new Material(Shader.Find("UIs/DefaultGray"));
            }
            UnityEngine.UI.Image image = root.GetComponent<UnityEngine.UI.Image>();
            if (image != null)
            {
                image.material = gray ? grayMaterial : null;
            }
            for (int i = 0; i < root.childCount; i++)
            {
                GrayImage(root.GetChild(i), gray);
            }
        }
    }
}
