// Stand-in for the screen-share library, which is outside code that can't be had here:
// it opens no session, it only says which one it would open.
using System;
using Intuit.PTG.ScreenShare.Interfaces;

namespace Intuit.PTG.ScreenShare
{
    public class ScreenShareInit
    {
        /// <summary>
        /// Launch a screen-share session
        /// </summary>
        /// <param name="clientUtil">the client asking for the session</param>
        /// <param name="product">product name</param>
        /// <param name="year">product year</param>
        /// <param name="environment">environment, e.g. Production</param>
        public void Launch(IClientUtil clientUtil, string product, string year, string environment)
        {
            if (clientUtil == null)
            {
                throw new ArgumentNullException(nameof(clientUtil));
            }

            Console.WriteLine("Screen-share stand-in: would open a session for {0} {1} in {2}", product, year, environment);
        }
    }
}
