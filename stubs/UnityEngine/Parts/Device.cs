// Stand-in for UnityEngine.Screen, SystemInfo, Handheld, FullScreenMovieControlMode, FullScreenMovieScalingMode
// (Unity 4, Android): the phone's screen and memory as the host sets them; a movie "plays" to its end at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public enum FullScreenMovieScalingMode
    {
        None = 0,
        AspectFit = 1,
        AspectFill = 2,
        Fill = 3
    }

    public static class Screen
    {
        public static int width { get; internal set; }
        public static int height { get; internal set; }
        public static float dpi { get; internal set; }

        static Screen()
        {
            ResetStatics();
        }

        internal static void ResetStatics()
        {
            width = 1280;
            height = 720;
            dpi = 320f;
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get; internal set; }
        public static string deviceModel { get; internal set; }

        static SystemInfo()
        {
            ResetStatics();
        }

        internal static void ResetStatics()
        {
            systemMemorySize = 2048;
            deviceModel = "Stand-in Android device";
        }
    }

    public static class Handheld
    {
        // The stand-in's own: every path given to PlayFullScreenMovie, in order.
        public static List<string> PlayedMovies = new List<string>();

        public static bool PlayFullScreenMovie(string path)
        {
            return PlayFullScreenMovie(path, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor)
        {
            return PlayFullScreenMovie(path, bgColor, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFit);
        }

        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
        }

        /// <summary>
        /// This stub only records the path and returns true at once; Unity shows the movie full
        /// screen and resumes the game after the movie ends.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            PlayedMovies.Add(path);
            return true;
        }

        internal static void ResetStatics()
        {
            PlayedMovies.Clear();
        }
    }
}
