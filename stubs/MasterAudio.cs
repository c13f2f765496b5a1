// Stand-in for the Master Audio asset (DarkTonic.MasterAudio): there is no audio device, so a sound
// is written to the console.
using System;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        public static void PlaySound(string sType) => Console.WriteLine("sound: " + sType);
    }
}
