// Stand-in for Android Goodies (DeadMosquito.AndroidGoodies), the phone's share sheet, which can't
// be had here: it prints what would be shared.
using System;

namespace DeadMosquito.AndroidGoodies
{
    public static class AGShare
    {
        public static void ShareText(string subject, string text, bool withChooser, string chooserTitle)
        {
            Console.WriteLine("[share] " + chooserTitle + " " + subject + ": " + text);
        }
    }
}
