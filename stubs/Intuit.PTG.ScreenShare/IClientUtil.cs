// Stand-in for the screen-share library, which is outside code that can't be had here.
namespace Intuit.PTG.ScreenShare.Interfaces
{
    /// <summary>
    /// The client that hands its utilities to a screen-share session; the project calls none of its members.
    /// </summary>
    public interface IClientUtil
    {
    }
}
